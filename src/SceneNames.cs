using CitySimulation;

/// <summary>
/// FirstIn and Game name the same scene, so first entry opens the game scene.
/// </summary>
public class SceneNames
{
    /// <summary>
    /// 首次进入
    /// </summary>
    public const string FirstIn = "Game";

    /// <summary>
    /// 加载场景
    /// </summary>
    public const string Loading = "Loading";

    /// <summary>
    /// 车库场景
    /// </summary>
    public const string Garage = "Garage";

    /// <summary>
    /// 游戏场景
    /// </summary>
    public const string Game = "Game";
}
