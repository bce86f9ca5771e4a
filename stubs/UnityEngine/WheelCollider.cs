// Stand-in for Unity's WheelCollider: a sphere of its radius at its object. Torques are kept, but
// nothing turns the wheel (no forces act here), so rpm stays 0.
namespace UnityEngine
{
    public class WheelCollider : Collider
    {
        [SerializeField]
        private float _radius = 0.5f;

        [SerializeField]
        private float _motorTorque;

        [SerializeField]
        private float _brakeTorque;

        public float radius
        {
            get { return _radius; }
            set { _radius = value; }
        }

        public float motorTorque
        {
            get { return _motorTorque; }
            set { _motorTorque = value; }
        }

        public float brakeTorque
        {
            get { return _brakeTorque; }
            set { _brakeTorque = value; }
        }

        /// <summary>Turns per minute: 0, since the wheel never spins here.</summary>
        public float rpm
        {
            get { return 0f; }
        }

        internal override Shape WorldShape()
        {
            return new Shape
            {
                IsSphere = true,
                Center = transform.position,
                Radius = _radius
            };
        }
    }
}
