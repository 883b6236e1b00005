// Stand-in for UnityEngine.UI.ColorBlock: the tints a Selectable would give its graphic in each
// state. Held only; no tint is applied.
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        [SerializeField] Color m_DisabledColor;

        public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }

        /// <summary>Half-transparent grey when disabled.</summary>
        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    m_DisabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f)
                };
            }
        }
    }
}
