/*
 * Eight kinds of UI component, numbered 0 to 7.
 */
using UnityEngine;

public enum UIComType
{
    MessageItem,
    LevelItem,
    DotItem,
    Lattice,
    InteriorItem,
    MissionItem,
    RechargeItem,

    SignInItem,
}
