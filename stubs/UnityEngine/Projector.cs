// Stand-in for Unity's Projector: keeps its settings; nothing is projected. Its material starts as
// a blank one, as the art would give it.
namespace UnityEngine
{
    public class Projector : Behaviour
    {
        [SerializeField]
        private float _orthographicSize = 10f;

        [SerializeField]
        private float _aspectRatio = 1f;

        [SerializeField]
        private Material _material = new Material();

        public float orthographicSize
        {
            get { return _orthographicSize; }
            set { _orthographicSize = value; }
        }

        public float aspectRatio
        {
            get { return _aspectRatio; }
            set { _aspectRatio = value; }
        }

        public Material material
        {
            get { return _material; }
            set { _material = value; }
        }
    }
}
