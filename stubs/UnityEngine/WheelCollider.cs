// Stand-in for Unity's WheelCollider: a sphere of its radius at its object. Its torques roll its
// Rigidbody (see Rigidbody.Roll), and it turns with that body's speed.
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

        /// <summary>Turns per minute of a wheel rolling at its body's speed along the body's forward axis.</summary>
        public float rpm
        {
            get
            {
                Rigidbody body = attachedRigidbody;
                float speed = body != null ? Vector3.Dot(body.velocity, body.transform.forward) : 0f;
                // Radians a second, to degrees, to turns, to turns a minute.
                return speed / _radius * Mathf.Rad2Deg / 360f * 60f;
            }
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
