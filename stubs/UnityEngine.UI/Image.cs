// Stand-in for UnityEngine.UI (Unity UI package): Image, RawImage, Text.

namespace UnityEngine.UI
{
    /// <summary>Shows a Sprite; the sprite and the fill amount are state.</summary>
    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        /// <summary>The sprite shown.</summary>
        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>How much of a filled image shows, from 0 to 1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    /// <summary>Shows a Texture.</summary>
    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        /// <summary>The texture shown.</summary>
        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }
    }

    /// <summary>Shows a string; text, font and size are state.</summary>
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;

        /// <summary>The string shown; null is stored as empty.</summary>
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }
}
