using CitySimulation;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One dot per garage vehicle: grey until the vehicle is owned, and scaled up while its vehicle
/// is the one shown.
/// </summary>
public class DotItem : UIComponet
{
    /// <summary>
    /// Colour of an owned vehicle.
    /// </summary>
    private static readonly Color COLOR_OWN = new Color(1, 1, 1);
    /// <summary>
    /// Colour of a vehicle not owned yet.
    /// </summary>
    private static readonly Color COLOR_NOT_OWN = new Color((float)147 / 255, (float)147 / 255, (float)147 / 255);

    private Image _imgDot;
    private VehicleManager.Vehicles _vehicle;

    public override void Init()
    {
        base.Init();
        _imgDot = ComTran.GetComponent<Image>();
    }

    /// <summary>
    /// Binds the dot to a vehicle id, unselected.
    /// </summary>
    public void SetCom(int vehicleId)
    {
        _vehicle = (VehicleManager.Vehicles)vehicleId;
        ChangeDotColor();
        Unselect();
    }

    public void Select()
    {
        ComTran.localScale = new Vector3(1.2f, 1.2f, 1);
    }

    public void Unselect()
    {
        ComTran.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Repaints the dot after a buy or an unlock.
    /// </summary>
    public void ChangeDotColor()
    {
        _imgDot.color = SaveDataManager.Instance.IsVehicleOwn(_vehicle) ? COLOR_OWN : COLOR_NOT_OWN;
    }
}
