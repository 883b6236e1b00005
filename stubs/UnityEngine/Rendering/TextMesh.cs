// Stand-in for UnityEngine.TextMesh: 3D text that holds its string and colour; drawn by nothing
// (in a scene it sits beside a MeshRenderer, as in Unity).
namespace UnityEngine
{
    public class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = Color.white;

        public string text { get { return m_Text; } set { m_Text = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }
}
