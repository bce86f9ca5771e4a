using UnityEngine;

/// <summary>
/// One level spot on the level map, which LevelInfoWindowDialog shows. The map that places the
/// spots (LevelManager) is not in this version's build, so the spot holds only its level id.
/// </summary>
public class Pool_LevelItem : MonoBehaviour
{
    public int levelID;
}
