// Stand-in for Unity's Collision: the other collider of a contact.
namespace UnityEngine
{
    public class Collision
    {
        internal Collision(Collider collider)
        {
            this.collider = collider;
        }

        /// <summary>The collider that was hit.</summary>
        public Collider collider { get; }
    }
}
