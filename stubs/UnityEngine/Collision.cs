// Stand-in for Unity's Collision: the other collider of a contact and the relative velocity.
namespace UnityEngine
{
    public class Collision
    {
        internal Collision(Collider collider, Vector3 relativeVelocity)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
        }

        /// <summary>The collider that was hit.</summary>
        public Collider collider { get; }

        public Vector3 relativeVelocity { get; }
    }
}
