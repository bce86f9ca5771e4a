/// <summary>
/// Enum of three values, Level, Garage and GetCar, numbered 0 to 2.
/// </summary>
public enum GarageInFromTypes
{
    Level,
    Garage,
    GetCar
}
