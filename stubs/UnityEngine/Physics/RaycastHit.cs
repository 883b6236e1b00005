// Stand-in for UnityEngine.RaycastHit: what Physics.Raycast hit (default when nothing was hit).
namespace UnityEngine
{
    public struct RaycastHit
    {
        Collider colliderValue;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return colliderValue; } internal set { colliderValue = value; } }
    }
}
