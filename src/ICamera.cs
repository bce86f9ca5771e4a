using UnityEngine;

/// <summary>
/// A game camera that can start and stop rendering and be shown or hidden.
/// </summary>
public interface ICamera
{
    Camera Camera { get; }

    void OpenRender();

    void CloseRender();

    void SetVisble(bool isVisible);
}
