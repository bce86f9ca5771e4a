// Stand-in for Unity's Collider: the base of the plain shapes (boxes and wheels) that physics
// tests for overlaps and rays.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        /// <summary>A shape in world space: an oriented box, or a sphere when IsSphere.</summary>
        internal struct Shape
        {
            public bool IsSphere;
            public Vector3 Center;
            public Vector3 AxisX;
            public Vector3 AxisY;
            public Vector3 AxisZ;
            public Vector3 Extents;
            public float Radius;
        }

        [SerializeField]
        private bool _enabled = true;

        [SerializeField]
        private bool _isTrigger;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>A trigger only reports overlaps (OnTrigger messages).</summary>
        public bool isTrigger
        {
            get { return _isTrigger; }
            set { _isTrigger = value; }
        }

        /// <summary>The Rigidbody on this object or its nearest parent with one.</summary>
        internal Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        internal abstract Shape WorldShape();
    }
}
