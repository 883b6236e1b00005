// Stand-in for UnityEngine.UI.Selectable: the base of UI controls; holds interactable and the
// ColorBlock of tints.
namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }
    }
}
