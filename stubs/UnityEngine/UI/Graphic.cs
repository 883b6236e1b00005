// Stand-in for UnityEngine.UI.Graphic: the base of UI elements that would be drawn; holds a color.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }
}
