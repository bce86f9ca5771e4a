// Stand-in for Unity's Input: the keys and touches the start's commands set for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        internal static Touch[] _touches = new Touch[0];

        public static bool GetKeyDown(KeyCode key)
        {
            return _keysDown.Contains(key);
        }

        public static Touch[] touches => (Touch[])_touches.Clone();

        public static int touchCount => _touches.Length;

        /// <summary>No mouse here: the start's pointers are touches.</summary>
        public static Vector3 mousePosition => Vector3.zero;

        public static Touch GetTouch(int index)
        {
            return _touches[index];
        }

        /// <summary>Clears what was set for the frame that ended.</summary>
        internal static void EndFrame()
        {
            _keysDown.Clear();
            _touches = new Touch[0];
        }
    }
}
