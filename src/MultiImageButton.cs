using UnityEngine.UI;

/// <summary>
/// A Button used on every dialog, made to tint several images at once; the game uses only what
/// Button gives.
/// </summary>
public class MultiImageButton : Button
{

}
