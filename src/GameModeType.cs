/// <summary>
/// Two game modes, Career and OffRoad, with values 0 and 1.
/// </summary>
public enum GameModeType
{
    Career,
    OffRoad,
}
