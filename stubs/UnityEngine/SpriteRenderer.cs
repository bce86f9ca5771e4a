// Stand-in for Unity's SpriteRenderer: a marker component; nothing is drawn.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
    }
}
