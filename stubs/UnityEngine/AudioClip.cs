// Stand-in for Unity's AudioClip: a silent clip of a length (placeholders are 1 s long).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField]
        private float _length = 1f;

        internal AudioClip()
        {
        }

        /// <summary>Length in seconds.</summary>
        public float length
        {
            get { return _length; }
        }
    }
}
