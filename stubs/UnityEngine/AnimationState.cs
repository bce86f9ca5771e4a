// Stand-in for Unity's AnimationState: the play state of one clip on one Animation. Time moves by
// Time.deltaTime × speed after LateUpdate, or when code sets it while the clip plays; either way
// the clip's events passed on the way are sent.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        private readonly Animation _animation;
        private readonly AnimationClip _clip;
        private float _time;

        // Events are sent from _eventFrom onward; the bound itself is included only while nothing
        // has been sent from it yet (a fresh start or a jump).
        private float _eventFrom;
        private bool _eventFromIncluded = true;

        internal AnimationState(Animation animation, AnimationClip clip)
        {
            _animation = animation;
            _clip = clip;
            speed = 1f;
            weight = 1f;
        }

        internal AnimationClip Clip
        {
            get { return _clip; }
        }

        /// <summary>True while the clip plays.</summary>
        public bool enabled { get; set; }

        /// <summary>Kept only: nothing is blended.</summary>
        public float weight { get; set; }

        public float speed { get; set; }

        public float length
        {
            get { return _clip.length; }
        }

        /// <summary>
        /// Seconds into the clip. Setting it while the clip plays sends the events between the old
        /// and the new time; otherwise it is a jump.
        /// </summary>
        public float time
        {
            get { return _time; }
            set
            {
                if (enabled)
                {
                    SendEventsTo(value);
                }
                else
                {
                    JumpTo(value);
                }
                _time = value;
            }
        }

        public float normalizedTime
        {
            get { return _time / length; }
            set { time = value * length; }
        }

        /// <summary>Moves the time without sending events; the next move sends from here on.</summary>
        internal void JumpTo(float value)
        {
            _time = value;
            _eventFrom = value;
            _eventFromIncluded = true;
        }

        /// <summary>
        /// Moves a playing clip on by deltaTime × speed; at its end (its start when it plays
        /// backwards) it stops and rewinds. Returns false once it has stopped.
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            float to = _time + deltaTime * speed;
            bool ends = (speed > 0f && to >= length) || (speed < 0f && to <= 0f);
            if (ends)
            {
                to = speed > 0f ? length : 0f;
            }
            int playCount = _animation.PlayCount;
            SendEventsTo(to);
            // An event may have stopped or restarted the clip; then its new state stands.
            if (playCount != _animation.PlayCount || !enabled)
            {
                return enabled;
            }
            _time = to;
            if (ends)
            {
                enabled = false;
                JumpTo(0f);
            }
            return enabled;
        }

        /// <summary>Sends the events between the current bound and the given time, in order.</summary>
        private void SendEventsTo(float to)
        {
            float from = _eventFrom;
            bool fromIncluded = _eventFromIncluded;
            _eventFrom = to;
            _eventFromIncluded = false;
            if (to == from && !fromIncluded)
            {
                return;
            }
            List<AnimationEvent> events = _clip.SortedEvents();
            if (to < from)
            {
                events.Reverse();
            }
            foreach (AnimationEvent evt in events)
            {
                if (evt.time < 0f || evt.time > length || !IsBetween(evt.time, from, fromIncluded, to))
                {
                    continue;
                }
                _animation.SendEvent(evt);
            }
        }

        private static bool IsBetween(float t, float from, bool fromIncluded, float to)
        {
            float low = Mathf.Min(from, to);
            float high = Mathf.Max(from, to);
            if (t < low || t > high)
            {
                return false;
            }
            return fromIncluded || t != from;
        }
    }
}
