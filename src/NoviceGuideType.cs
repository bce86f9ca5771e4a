/// <summary>
/// Values 0 to 4 by order; CompleteBaseGuide is last, at 4.
/// </summary>
public enum NoviceGuideType
{
    ControlGuide,
    BuyVehicle,
    BuyVehicle2,
    Start,
    CompleteBaseGuide,
}
