/// <summary>
/// Values 0 to 5 by order; CompleteBaseGuide is at 4. OpenShopPanel, at 5, is a step that nothing sets.
/// </summary>
public enum NoviceGuideType
{
    ControlGuide,
    BuyVehicle,
    BuyVehicle2,
    Start,
    CompleteBaseGuide,
    OpenShopPanel,
}
