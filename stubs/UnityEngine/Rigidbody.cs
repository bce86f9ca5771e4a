// Stand-in for Unity's Rigidbody: a mass and a velocity. No gravity acts on it: its object moves
// only where code or the vehicle stand-in moves it, or, on wheels, where their torques roll it.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField]
        private float _mass = 1f;

        /// <summary>In kilograms; the vehicle stand-in and the wheels divide their forces by it.</summary>
        public float mass
        {
            get { return _mass; }
            set { _mass = value; }
        }

        /// <summary>Set by whatever moves the body (the vehicle stand-in, its wheels); read by its wheels.</summary>
        public Vector3 velocity { get; set; }

        /// <summary>Puts the body to rest.</summary>
        public void Sleep()
        {
            velocity = Vector3.zero;
        }

        /// <summary>
        /// One fixed step of a body on wheels that no vehicle stand-in drives: its speed along its
        /// forward axis grows by the wheels' motor torque over their radius and its mass, their brake
        /// torque slows it down to a stop, and it moves by that speed.
        /// </summary>
        internal void Roll(float deltaTime)
        {
            if (gameObject.FindComponent(typeof(EVP.VehicleController)) != null)
            {
                return;
            }
            float speed = Vector3.Dot(velocity, transform.forward);
            float brake = 0f;
            foreach (WheelCollider wheel in GetComponentsInChildren<WheelCollider>())
            {
                speed += wheel.motorTorque / wheel.radius / _mass * deltaTime;
                brake += wheel.brakeTorque / wheel.radius / _mass * deltaTime;
            }
            speed = speed > 0f ? Mathf.Max(0f, speed - brake) : Mathf.Min(0f, speed + brake);
            velocity = transform.forward * speed;
            transform.position = transform.position + velocity * deltaTime;
        }
    }
}
