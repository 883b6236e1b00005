// Stand-in for UnityEngine.Rigidbody: holds velocity, mass, isKinematic and useGravity; marks its
// colliders (here and in children) as one moving body. No forces are integrated: the transform
// moves only through MovePosition (or the scripts themselves).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;
        Vector3 velocityValue;

        public Vector3 velocity { get { return velocityValue; } set { velocityValue = value; } }
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }

        public void MovePosition(Vector3 position) { transform.position = position; }

        /// <summary>A force applied over one fixed step: velocity changes by force * fixedDeltaTime / mass.</summary>
        public void AddForce(Vector3 force)
        {
            if (m_IsKinematic) return;
            velocityValue += force * (Time.fixedDeltaTime / (m_Mass > 0 ? m_Mass : 1f));
        }
    }
}
