// Stand-in for Unity's AudioSource: plays nothing. isPlaying is true from Play (or PlayDelayed)
// for the delay plus the clip's length in real time, or for as long as it loops; the settings are
// kept.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip _clip;

        [SerializeField]
        private float _volume = 1f;

        [SerializeField]
        private bool _mute;

        [SerializeField]
        private bool _loop;

        [SerializeField]
        private bool _playOnAwake = true;

        [SerializeField]
        private float _spatialBlend;

        [SerializeField]
        private float _minDistance = 1f;

        [SerializeField]
        private float _maxDistance = 500f;

        private bool _played;
        private float _endTime;

        public AudioClip clip
        {
            get { return _clip; }
            set { _clip = value; }
        }

        /// <summary>Clamped to 0..1 as in Unity.</summary>
        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }

        public bool mute
        {
            get { return _mute; }
            set { _mute = value; }
        }

        public bool loop
        {
            get { return _loop; }
            set { _loop = value; }
        }

        /// <summary>
        /// playOnAwake is only kept here, and nothing starts playback when the object wakes; Unity
        /// plays the clip on awake when this is true.
        /// </summary>
        public bool playOnAwake
        {
            get { return _playOnAwake; }
            set { _playOnAwake = value; }
        }

        public float spatialBlend
        {
            get { return _spatialBlend; }
            set { _spatialBlend = value; }
        }

        public float minDistance
        {
            get { return _minDistance; }
            set { _minDistance = value; }
        }

        public float maxDistance
        {
            get { return _maxDistance; }
            set { _maxDistance = value; }
        }

        public bool isPlaying
        {
            get { return _played && (_loop || Time.realtimeSinceStartup < _endTime); }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (_clip == null)
            {
                return;
            }
            _played = true;
            _endTime = Time.realtimeSinceStartup + delay + _clip.length;
        }

        public void Stop()
        {
            _played = false;
        }
    }
}
