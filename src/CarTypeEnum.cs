/// <summary>
/// Ten car types, numbered consecutively from zero through nine.
/// </summary>
public enum CarTypeEnum
{
    Car_1 = 0,
    Car_2 = 1,
    Car_3 = 2,
    Car_4 = 3,
    Car_5 = 4,
    Car_6 = 5,
    Car_7 = 6,
    Car_8 = 7,
    Car_9 = 8,
    Car_10 = 9,
}
