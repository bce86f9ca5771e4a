// Stand-in for Unity's PointerEventData: the pointer that the start's commands send to an object.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        /// <summary>Made by the start for each pointer command.</summary>
        internal PointerEventData()
        {
        }

        /// <summary>The finger (touch id) of the pointer.</summary>
        public int pointerId { get; set; }

        /// <summary>Screen position in pixels.</summary>
        public Vector2 position { get; set; }

        /// <summary>Movement since the last drag event, in pixels.</summary>
        public Vector2 delta { get; set; }
    }
}
