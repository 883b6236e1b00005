// Stand-in for UnityEngine.CapsuleCollider: a capsule along the local x, y or z axis (direction
// 0, 1 or 2), height counted end to end; in world space a segment plus a radius.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        [SerializeField] int m_Direction = 1;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public int direction { get { return m_Direction; } set { m_Direction = value; } }

        /// <summary>
        /// The radius is scaled by the larger of the two cross-axis scales, the height by the scale
        /// along the axis; a height below twice the radius makes a sphere.
        /// </summary>
        internal override PhysicsShape WorldShape()
        {
            var t = transform;
            var s = t.lossyScale;
            var abs = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            int d = m_Direction < 0 || m_Direction > 2 ? 1 : m_Direction;
            var axis = d == 0 ? Vector3.right : d == 1 ? Vector3.up : Vector3.forward;
            float cross = d == 0 ? Mathf.Max(abs.y, abs.z) : d == 1 ? Mathf.Max(abs.x, abs.z) : Mathf.Max(abs.x, abs.y);
            float r = Mathf.Abs(m_Radius) * cross;
            float half = Mathf.Max(Mathf.Abs(m_Height) * abs[d] * 0.5f, r);
            var c = t.TransformPoint(m_Center);
            var offset = t.rotation * axis * (half - r);
            return PhysicsShape.Capsule(this, c + offset, c - offset, r);
        }
    }
}
