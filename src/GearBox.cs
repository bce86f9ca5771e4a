/*
 * Holds a vehicle's selected gear, resetting it to P each time the component is enabled, and keeps
 * the previous value when ChangeGearSelector is called.
 */
using EVP;

public class GearBox : UnityEngine.MonoBehaviour
{
    public VehicleController Target;
    public TransmissionGearSelector TransmissionGearSelector;
    public TransmissionGearSelector LastTransmissionGearSelector;
    #region Unity Msg

    private void OnEnable()
    {
        // Falls back to a VehicleController on the same object when none was assigned.
        if (Target == null)
        {
            Target = GetComponent<VehicleController>();
        }

        TransmissionGearSelector = TransmissionGearSelector.P;
    }

    public void ChangeGearSelector(TransmissionGearSelector _targetGearSelector)
    {
        LastTransmissionGearSelector = TransmissionGearSelector;
        TransmissionGearSelector = _targetGearSelector;
    }
    #endregion
}
