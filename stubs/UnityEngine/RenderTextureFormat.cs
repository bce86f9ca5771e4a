// Stand-in for Unity's RenderTextureFormat: the formats the game asks for.
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }
}
