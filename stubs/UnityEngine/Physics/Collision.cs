// Stand-in for UnityEngine.Collision: what OnCollisionEnter receives, seen from the receiver: the
// other collider and its GameObject, the impulse that would stop the two approaching
// (pointing away from the other) and the other's velocity minus the receiver's.
namespace UnityEngine
{
    public class Collision
    {
        internal Collision(Collider other, Vector3 impulse, Vector3 relativeVelocity)
        {
            collider = other;
            this.impulse = impulse;
            this.relativeVelocity = relativeVelocity;
        }

        public Collider collider { get; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Vector3 impulse { get; }
        public Vector3 relativeVelocity { get; }
    }
}
