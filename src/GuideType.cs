/// <summary>
/// Fourteen guide steps numbered 0 to 13, from Brake to UnPointerGearP.
/// </summary>
public enum GuideType
{
    Brake,
    GearD,
    GearP,
    UnGearP,
    Start,
    ObtainLicense,
    Level,
    Garage,
    ObtainReward,
    PointerGearD,
    PointerGearR,
    PointerBrake,
    PointerGearP,
    UnPointerGearP,
}
