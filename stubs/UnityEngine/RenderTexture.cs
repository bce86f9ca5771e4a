// Stand-in for Unity's RenderTexture: a target that cameras would render into; holds no pixels.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        internal RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
        }
    }
}
