// Stand-in for Unity's legacy Animation: plays clips by name in game time and sends their events;
// it moves nothing, only turning on or off the objects a prefab file gives a clip as the clip
// starts. A name no prefab gives is a placeholder clip of 1 s, made once and kept, so events added
// to it stay.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        // Animations with a clip playing or queued; advanced after LateUpdate.
        private static readonly List<Animation> s_running = new List<Animation>();

        [SerializeField]
        private List<AnimationClip> _clips = new List<AnimationClip>();

        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        private readonly Queue<string> _queued = new Queue<string>();

        /// <summary>Counts starts and stops, so that a clip can tell when an event changed it.</summary>
        internal int PlayCount { get; private set; }

        public AnimationState this[string name]
        {
            get { return State(name); }
        }

        public AnimationClip GetClip(string name)
        {
            return State(name).Clip;
        }

        /// <summary>Plays the clip from its state's time and stops the others, as in Unity.</summary>
        public bool Play(string animation)
        {
            _queued.Clear();
            StartOnly(animation);
            return true;
        }

        /// <summary>Starts the clip once the playing ones have ended (at once if none plays).</summary>
        public AnimationState PlayQueued(string animation)
        {
            AnimationState state = State(animation);
            if (IsAnyPlaying())
            {
                _queued.Enqueue(animation);
            }
            else
            {
                StartOnly(animation);
            }
            return state;
        }

        /// <summary>Stops every clip and rewinds it.</summary>
        public void Stop()
        {
            _queued.Clear();
            foreach (AnimationState state in _states.Values)
            {
                state.enabled = false;
                state.JumpTo(0f);
            }
            PlayCount++;
        }

        public bool IsPlaying(string name)
        {
            return State(name).enabled;
        }

        /// <summary>Moves every playing clip on by one frame: Time.deltaTime × its speed.</summary>
        internal static void AdvanceAll()
        {
            foreach (Animation animation in s_running.ToArray())
            {
                if (animation == null)
                {
                    s_running.Remove(animation);
                    continue;
                }
                if (!animation.isActiveAndEnabled)
                {
                    continue;
                }
                animation.Advance(Time.deltaTime);
            }
        }

        private void Advance(float deltaTime)
        {
            bool playing = false;
            foreach (AnimationState state in new List<AnimationState>(_states.Values))
            {
                if (state.enabled && state.Advance(deltaTime))
                {
                    playing = true;
                }
            }
            if (playing || IsAnyPlaying())
            {
                return;
            }
            if (_queued.Count > 0)
            {
                StartOnly(_queued.Dequeue());
                return;
            }
            s_running.Remove(this);
        }

        private void StartOnly(string animation)
        {
            AnimationState started = State(animation);
            foreach (AnimationState state in _states.Values)
            {
                if (state != started && state.enabled)
                {
                    state.enabled = false;
                    state.JumpTo(0f);
                }
            }
            if (!started.enabled)
            {
                started.enabled = true;
                started.JumpTo(started.time);
                foreach (KeyValuePair<string, bool> change in started.Clip._switches)
                {
                    transform.Find(change.Key).gameObject.SetActive(change.Value);
                }
            }
            PlayCount++;
            if (!s_running.Contains(this))
            {
                s_running.Add(this);
            }
        }

        private bool IsAnyPlaying()
        {
            foreach (AnimationState state in _states.Values)
            {
                if (state.enabled)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The state of the named clip, made on first use (with a placeholder clip if none has that name).</summary>
        private AnimationState State(string name)
        {
            AnimationState state;
            if (_states.TryGetValue(name, out state))
            {
                return state;
            }
            AnimationClip clip = _clips.Find(c => c != null && c.name == name);
            if (clip == null)
            {
                clip = new AnimationClip();
                clip.name = name;
                _clips.Add(clip);
            }
            state = new AnimationState(this, clip);
            _states.Add(name, state);
            return state;
        }

        /// <summary>
        /// Calls the event's method on every behaviour of this object that has one, passing the
        /// event's intParameter to an int argument, or the event itself to another one.
        /// </summary>
        internal void SendEvent(AnimationEvent evt)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                MethodInfo method = FindMethod(behaviour.GetType(), evt.functionName);
                if (method == null)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                object[] arguments = null;
                if (parameters.Length == 1)
                {
                    arguments = new object[] { parameters[0].ParameterType == typeof(int) ? (object)evt.intParameter : evt };
                }
                try
                {
                    method.Invoke(behaviour, arguments);
                }
                catch (TargetInvocationException e)
                {
                    // An exception in game code is written to standard error and the frame goes
                    // on, as in Unity.
                    Console.Error.WriteLine(e.InnerException);
                }
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length <= 1)
                    {
                        return method;
                    }
                }
            }
            return null;
        }
    }
}
