/// <summary>
/// A game camera.
/// </summary>
public interface ICamera
{
}
