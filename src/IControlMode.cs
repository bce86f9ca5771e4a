/// <summary>
/// A driving control for a car's phone input.
/// </summary>
public interface IControlMode
{
}
