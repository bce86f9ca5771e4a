// Stand-in for Unity's Light: keeps its intensity; nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        [SerializeField]
        private float _intensity = 1f;

        public float intensity
        {
            get { return _intensity; }
            set { _intensity = value; }
        }
    }
}
