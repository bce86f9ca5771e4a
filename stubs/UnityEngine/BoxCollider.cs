// Stand-in for Unity's BoxCollider: a box of size around center, scaled and turned with its
// transform.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 _center = Vector3.zero;

        [SerializeField]
        private Vector3 _size = Vector3.one;

        /// <summary>Centre in the object's local space.</summary>
        public Vector3 center
        {
            get { return _center; }
            set { _center = value; }
        }

        /// <summary>Size in the object's local space.</summary>
        public Vector3 size
        {
            get { return _size; }
            set { _size = value; }
        }

        internal override Shape WorldShape()
        {
            Quaternion rotation = transform.rotation;
            Vector3 extents = Vector3.Scale(_size, transform.lossyScale) * 0.5f;
            return new Shape
            {
                Center = transform.TransformPoint(_center),
                AxisX = rotation * Vector3.right,
                AxisY = rotation * Vector3.up,
                AxisZ = rotation * Vector3.forward,
                Extents = new Vector3(Mathf.Abs(extents.x), Mathf.Abs(extents.y), Mathf.Abs(extents.z))
            };
        }
    }
}
