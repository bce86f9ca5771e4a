/// <summary>
/// A singleton of the game.
/// </summary>
public interface IBaseSinglton
{
}
