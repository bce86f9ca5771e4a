// Stand-in for Unity's UI RawImage: keeps its texture; nothing is drawn.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        [SerializeField]
        private Texture _texture;

        public Texture texture
        {
            get { return _texture; }
            set { _texture = value; }
        }
    }
}
