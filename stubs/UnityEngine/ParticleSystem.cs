// Stand-in for Unity's ParticleSystem: shows nothing. isPlaying is true from Play for its duration
// in game time (1 s), or for as long as it loops.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        /// <summary>The main settings; a copy still writes through to its system, as in Unity.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool loop
            {
                get { return _system._loop; }
                set { _system._loop = value; }
            }
        }

        [SerializeField]
        private bool _loop = true;

        [SerializeField]
        private float _duration = 1f;

        private bool _played;
        private float _endTime;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public bool isPlaying
        {
            get { return _played && (_loop || Time.time < _endTime); }
        }

        public bool isStopped
        {
            get { return !isPlaying; }
        }

        /// <summary>Starts the system unless it is already playing.</summary>
        public void Play()
        {
            if (isPlaying)
            {
                return;
            }
            _played = true;
            _endTime = Time.time + _duration;
        }

        public void Stop()
        {
            _played = false;
        }
    }
}
