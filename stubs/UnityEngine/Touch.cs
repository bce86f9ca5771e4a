// Stand-in for Unity's Touch: one finger on the screen in this frame, as the start sets it.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }
}
