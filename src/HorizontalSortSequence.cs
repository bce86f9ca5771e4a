/*
 * Horizontal ordering direction, where LeftToRight is 0 and RightToLeft is 1.
 */
using UnityEngine;

public enum HorizontalSortSequence
{
    LeftToRight,
    RightToLeft,
}
