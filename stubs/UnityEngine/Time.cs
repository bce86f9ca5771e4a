// Stand-in for Unity's Time. Time follows frames, not the clock: a frame is 1/30 s of game
// time scaled by timeScale; FixedUpdate steps are fixedDeltaTime long, and during them
// deltaTime answers fixedDeltaTime, as in Unity.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The unscaled length of one frame.</summary>
        internal const float FrameLength = 1f / 30f;

        internal static double _time;
        internal static double _unscaledTime;
        internal static int _frameCount;
        internal static bool _inFixedStep;
        private static float _deltaTime;

        public static float deltaTime => _inFixedStep ? fixedDeltaTime : _deltaTime;

        public static float unscaledDeltaTime { get; private set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale { get; set; } = 1f;

        public static float time => (float)_time;

        public static float realtimeSinceStartup => (float)_unscaledTime;

        /// <summary>Moves time on by one frame.</summary>
        internal static void Advance()
        {
            _frameCount++;
            unscaledDeltaTime = FrameLength;
            _deltaTime = FrameLength * timeScale;
            _unscaledTime += FrameLength;
            _time += _deltaTime;
        }
    }
}
