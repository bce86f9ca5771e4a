// Stand-in for Unity's Rect: a 2D rectangle by position and size.
namespace UnityEngine
{
    public struct Rect
    {
        private float _left;
        private float _bottom;
        private float _width;
        private float _height;

        public Rect(float x, float y, float width, float height)
        {
            _left = x;
            _bottom = y;
            _width = width;
            _height = height;
        }

        public float width => _width;

        public float height => _height;

        /// <summary>Moves the left edge; the right edge stays.</summary>
        public float xMin
        {
            get => _left;
            set
            {
                _width += _left - value;
                _left = value;
            }
        }

        /// <summary>Moves the bottom edge; the top edge stays.</summary>
        public float yMin
        {
            get => _bottom;
            set
            {
                _height += _bottom - value;
                _bottom = value;
            }
        }

        public float xMax => _left + _width;

        public float yMax => _bottom + _height;
    }
}
