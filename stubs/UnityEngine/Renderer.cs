// Stand-in for Unity's Renderer: the base of SpriteRenderer; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
    }
}
