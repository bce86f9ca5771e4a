/// <summary>
/// A driving control that can be switched on for a car's phone input and off again.
/// </summary>
public interface IControlMode
{
    void EnableMode(CarPhoneInput carPhoneInput);

    void DisEnableMode();
}
