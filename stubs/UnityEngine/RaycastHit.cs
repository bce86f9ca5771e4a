// Stand-in for Unity's RaycastHit: what a ray hit and where.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.distance = distance;
        }

        public Collider collider { get; }

        /// <summary>The hit collider's Rigidbody's transform, or the collider's own, as in Unity.</summary>
        public Transform transform
        {
            get
            {
                Rigidbody body = collider.attachedRigidbody;
                return body != null ? body.transform : collider.transform;
            }
        }

        public Vector3 point { get; }

        internal float distance { get; }
    }
}
