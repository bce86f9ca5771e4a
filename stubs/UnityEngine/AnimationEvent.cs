// Stand-in for Unity's AnimationEvent: a message that a playing clip sends to its object when its
// time is passed.
namespace UnityEngine
{
    public class AnimationEvent
    {
        /// <summary>Time in the clip, in seconds.</summary>
        public float time { get; set; }

        /// <summary>Name of the method called on the object's behaviours.</summary>
        public string functionName { get; set; }

        public int intParameter { get; set; }
    }
}
