// Stand-in for Unity's RectOffset: the padding of a layout group, in pixels.
using System;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        [SerializeField]
        private int _left;
        [SerializeField]
        private int _right;

        public int left
        {
            get => _left;
            set => _left = value;
        }

        public int right
        {
            get => _right;
            set => _right = value;
        }
    }
}
