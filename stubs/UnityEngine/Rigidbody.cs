// Stand-in for Unity's Rigidbody: a mass and a velocity. No gravity or forces act on it: its object
// moves only where code or the vehicle stand-in moves it.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField]
        private float _mass = 1f;

        /// <summary>In kilograms; the vehicle stand-in divides its forces by it.</summary>
        public float mass
        {
            get { return _mass; }
            set { _mass = value; }
        }

        /// <summary>Set by whatever moves the body (the vehicle stand-in); read by collisions.</summary>
        public Vector3 velocity { get; set; }

        /// <summary>Puts the body to rest.</summary>
        public void Sleep()
        {
            velocity = Vector3.zero;
        }
    }
}
