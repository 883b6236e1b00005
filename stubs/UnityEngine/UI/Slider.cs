// Stand-in for UnityEngine.UI.Slider: a value kept within 0..maxValue (1 by default);
// changing the bound clamps the value again.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value = 0f;

        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Clamp(); } }
        public float value { get { return m_Value; } set { m_Value = value; Clamp(); } }

        void Clamp()
        {
            m_Value = Mathf.Clamp(m_Value, m_MinValue, m_MaxValue);
        }
    }
}
