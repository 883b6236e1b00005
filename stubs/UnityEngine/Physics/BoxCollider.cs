// Stand-in for UnityEngine.BoxCollider: an oriented box (center and size in local space, turned
// with the transform's rotation and scaled by its lossy scale).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override PhysicsShape WorldShape()
        {
            var t = transform;
            var rot = t.rotation;
            var s = Vector3.Scale(m_Size, t.lossyScale) * 0.5f;
            var half = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            return PhysicsShape.Box(this, t.TransformPoint(m_Center), rot * Vector3.right, rot * Vector3.up, rot * Vector3.forward, half);
        }
    }
}
