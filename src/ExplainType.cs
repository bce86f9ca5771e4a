using UnityEngine;

/// <summary>
/// Implicit values start at zero, so reordering changes each member's number.
/// </summary>
public enum ExplainType
{
    GuideGear, //引导换挡
    MultiTarget, //多目标车辆
}
