// Stand-in for Unity's Rect: a 2D rectangle by position and size.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        [SerializeField]
        private float m_XMin;
        [SerializeField]
        private float m_YMin;
        [SerializeField]
        private float m_Width;
        [SerializeField]
        private float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_XMin = x;
            m_YMin = y;
            m_Width = width;
            m_Height = height;
        }

        public float width => m_Width;

        public float height => m_Height;

        public float xMin
        {
            get => m_XMin;
            set
            {
                m_Width += m_XMin - value;
                m_XMin = value;
            }
        }

        public float yMin
        {
            get => m_YMin;
            set
            {
                m_Height += m_YMin - value;
                m_YMin = value;
            }
        }

        public float xMax => m_XMin + m_Width;

        public float yMax => m_YMin + m_Height;
    }
}
