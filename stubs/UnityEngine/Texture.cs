// Stand-in for Unity's Texture: the base of Texture2D and RenderTexture; holds no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal Texture()
        {
        }
    }
}
