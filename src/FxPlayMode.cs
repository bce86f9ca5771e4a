/// <summary>
/// Where an effect plays: at a world position, or under a parent at a local position.
/// </summary>
public enum FxPlayMode
{
    WorldPos,
    LocalPos,
}
