// Stand-in for UnityEngine.SphereCollider: a sphere (center in local space, radius scaled by the
// largest absolute component of the lossy scale).
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override PhysicsShape WorldShape()
        {
            var s = transform.lossyScale;
            var r = m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            var c = transform.TransformPoint(m_Center);
            return PhysicsShape.Capsule(this, c, c, Mathf.Abs(r));
        }
    }
}
