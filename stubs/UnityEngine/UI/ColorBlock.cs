// Stand-in for UnityEngine.UI.ColorBlock: the tints a Selectable would give its graphic in each
// state. Held only; no tint is applied.
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        [SerializeField] Color m_NormalColor;
        [SerializeField] Color m_HighlightedColor;
        [SerializeField] Color m_PressedColor;
        [SerializeField] Color m_DisabledColor;
        [SerializeField] float m_ColorMultiplier;

        public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
        public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }
        public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }
        public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }
        public float colorMultiplier { get { return m_ColorMultiplier; } set { m_ColorMultiplier = value; } }

        /// <summary>White when normal, slightly darker when highlighted or pressed, half-transparent grey when disabled.</summary>
        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    m_NormalColor = Color.white,
                    m_HighlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
                    m_PressedColor = new Color(0.78f, 0.78f, 0.78f, 1f),
                    m_DisabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
                    m_ColorMultiplier = 1f
                };
            }
        }
    }
}
