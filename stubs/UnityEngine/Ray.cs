// Stand-in for Unity's Ray: an origin and a unit direction.
namespace UnityEngine
{
    public struct Ray
    {
        private readonly Vector3 _origin;
        private readonly Vector3 _direction;

        /// <summary>The direction is normalised, as in Unity.</summary>
        public Ray(Vector3 origin, Vector3 direction)
        {
            _origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return _origin; }
        }

        public Vector3 direction
        {
            get { return _direction; }
        }
    }
}
