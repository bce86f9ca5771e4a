// Stand-in for Unity's AnimationClip: a length and a list of events; it moves nothing.
// Placeholders (from Resources or from a name no prefab gives) are 1 s long. A prefab file may
// give a clip the objects it turns on or off.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        [SerializeField]
        private float _length = 1f;

        [SerializeField]
        private List<AnimationEvent> _events = new List<AnimationEvent>();

        /// <summary>Paths under the Animation's object, each turned on (true) or off as the clip starts.</summary>
        internal readonly Dictionary<string, bool> _switches = new Dictionary<string, bool>();

        internal AnimationClip()
        {
        }

        /// <summary>Length in seconds.</summary>
        public float length
        {
            get { return _length; }
        }

        /// <summary>A copy of the clip's events; setting replaces them all.</summary>
        public AnimationEvent[] events
        {
            get { return _events.ToArray(); }
            set { _events = new List<AnimationEvent>(value); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            _events.Add(evt);
        }

        /// <summary>The events in time order; equal times keep the order they were added in.</summary>
        internal List<AnimationEvent> SortedEvents()
        {
            return _events.OrderBy(e => e.time).ToList();
        }
    }
}
