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
        private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Vector2 _sizeDelta = new Vector2(100f, 100f);
        [SerializeField]
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get => new Vector2(_localPosition.x, _localPosition.y);
            set => _localPosition = new Vector3(value.x, value.y, _localPosition.z);
        }

        public Vector2 sizeDelta
        {
            get => _sizeDelta;
            set => _sizeDelta = value;
        }

        public Rect rect => new Rect(-_pivot.x * _sizeDelta.x, -_pivot.y * _sizeDelta.y, _sizeDelta.x, _sizeDelta.y);

        /// <summary>Anchors to one edge of the parent, inset from it, with the given size along that axis.</summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            Vector2 anchoredPos = anchoredPosition;
            if (axis == 0)
            {
                _anchorMin.x = anchor;
                _anchorMax.x = anchor;
                _sizeDelta.x = size;
                anchoredPos.x = end ? -inset - size * (1f - _pivot.x) : inset + size * _pivot.x;
            }
            else
            {
                _anchorMin.y = anchor;
                _anchorMax.y = anchor;
                _sizeDelta.y = size;
                anchoredPos.y = end ? -inset - size * (1f - _pivot.y) : inset + size * _pivot.y;
            }
            anchoredPosition = anchoredPos;
        }
    }
}
