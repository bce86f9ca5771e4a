// Stand-in for Unity's UI Image: keeps its sprite, type and fill amount; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        [SerializeField]
        private Sprite _sprite;

        [SerializeField]
        private Type _type = Type.Simple;

        [SerializeField]
        private float _fillAmount = 1f;

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        public Type type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>Share of a filled image that shows, clamped to 0..1 as in Unity.</summary>
        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }
}
