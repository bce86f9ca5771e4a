// Stand-in for EVP's VehicleController (vehicle physics): a plain car. Each fixed step it turns the
// four inputs into a speed along its forward axis (driving by maxDriveForce and braking by
// maxBrakeForce over its Rigidbody's mass, bounded by maxSpeedForward and maxSpeedReverse) and a
// turn of steerInput × maxSteerAngle scaled with that speed, and moves its object by them.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        // Distance between the axles, in metres, that turns a steer angle into a turning circle.
        private const float WheelBase = 2.5f;

        /// <summary>Front wheel angle at full steer, in degrees.</summary>
        public float maxSteerAngle = 45f;

        /// <summary>Top speed forwards, in m/s.</summary>
        public float maxSpeedForward = 20f;

        /// <summary>Top speed backwards, in m/s.</summary>
        public float maxSpeedReverse = 5f;

        /// <summary>Force at full throttle, in newtons.</summary>
        public float maxDriveForce = 2000f;

        /// <summary>Force at full brake, in newtons.</summary>
        public float maxBrakeForce = 3000f;

        /// <summary>-1 (full left) to 1 (full right).</summary>
        public float steerInput;

        /// <summary>-1 (full backwards) to 1 (full forwards).</summary>
        public float throttleInput;

        /// <summary>0 to 1.</summary>
        public float brakeInput;

        /// <summary>0 to 1; brakes like the foot brake.</summary>
        public float handbrakeInput;

        private Rigidbody _rigidbody;
        private float _speed;

        /// <summary>Speed along the forward axis in m/s; negative when going backwards.</summary>
        public float speed
        {
            get { return _speed; }
        }

        public Vector3 VehicleVelocity
        {
            get { return transform.forward * _speed; }
        }

        /// <summary>True at or above the top speed of the direction the car is going.</summary>
        public bool IsOverSpeedLimit()
        {
            return (_speed > 0f && _speed >= maxSpeedForward) || (_speed < 0f && -_speed >= maxSpeedReverse);
        }

        /// <summary>Stops the car at once.</summary>
        public void StopVehicle()
        {
            _speed = 0f;
            _rigidbody.velocity = Vector3.zero;
        }

        private void Awake()
        {
            // The car needs a Rigidbody, as Unity's RequireComponent would add.
            _rigidbody = GetComponent<Rigidbody>();
            if (_rigidbody == null)
            {
                _rigidbody = gameObject.AddComponent<Rigidbody>();
            }
        }

        private void FixedUpdate()
        {
            float deltaTime = Time.fixedDeltaTime;
            float mass = _rigidbody.mass;
            float speed = _speed + throttleInput * maxDriveForce / mass * deltaTime;
            float brake = Mathf.Max(brakeInput, handbrakeInput) * maxBrakeForce / mass * deltaTime;
            // Braking slows the car down to a stop, never past it.
            speed = speed > 0f ? Mathf.Max(0f, speed - brake) : Mathf.Min(0f, speed + brake);
            _speed = Mathf.Clamp(speed, -maxSpeedReverse, maxSpeedForward);

            // A bicycle model: the car turns about its up axis by speed × tan(steer) / wheel base.
            float steerAngle = Mathf.Clamp(steerInput, -1f, 1f) * maxSteerAngle;
            float turn = _speed * (float)System.Math.Tan(steerAngle * Mathf.Deg2Rad) / WheelBase * Mathf.Rad2Deg * deltaTime;
            transform.rotation = transform.rotation * Quaternion.Euler(0f, turn, 0f);
            transform.position = transform.position + transform.forward * _speed * deltaTime;
            _rigidbody.velocity = VehicleVelocity;
        }
    }
}
