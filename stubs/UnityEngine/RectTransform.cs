// Stand-in for Unity's RectTransform: the UI transform. No layout runs: anchoredPosition is
// the local x and y, sizeDelta the size; rect answers from them and the pivot.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        [SerializeField]
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField]
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
            set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
        }

        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            set => m_SizeDelta = value;
        }

        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);

        /// <summary>Anchors to one edge of the parent, inset from it, with the given size along that axis.</summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            Vector2 anchoredPos = anchoredPosition;
            if (axis == 0)
            {
                m_AnchorMin.x = anchor;
                m_AnchorMax.x = anchor;
                m_SizeDelta.x = size;
                anchoredPos.x = end ? -inset - size * (1f - m_Pivot.x) : inset + size * m_Pivot.x;
            }
            else
            {
                m_AnchorMin.y = anchor;
                m_AnchorMax.y = anchor;
                m_SizeDelta.y = size;
                anchoredPos.y = end ? -inset - size * (1f - m_Pivot.y) : inset + size * m_Pivot.y;
            }
            anchoredPosition = anchoredPos;
        }
    }
}
