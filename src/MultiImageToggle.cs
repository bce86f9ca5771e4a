using UnityEngine.UI;

/// <summary>
/// A Toggle made to tint several images at once; the game uses only what Toggle gives.
/// </summary>
public class MultiImageToggle : Toggle
{

}
