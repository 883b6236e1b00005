// Stand-in for UnityEngine.Collider: the base of the sphere, box and capsule shapes that the
// physics step tests for overlaps (triggers and collisions) and that raycasts hit.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        /// <summary>Switching a collider off drops its tracked contacts with no exit message.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (!value) Physics.Forget(this);
            }
        }

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        /// <summary>The Rigidbody on this GameObject or the nearest parent, or null.</summary>
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        /// <summary>The shape in world space, from the transform as it is now.</summary>
        internal abstract PhysicsShape WorldShape();
    }
}
