// Stands in for Unity's UI graphics: Graphic, Text, Image keep their state (colour, text, sprite, fill).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public bool raycastTarget { get; set; } = true;
    }

    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        [SerializeField]
        private int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField]
        private Sprite m_Sprite;

        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public void SetNativeSize()
        {
            // Unity divides the sprite's size by its pixels-per-unit ratio and sets anchorMax to
            // anchorMin; here the sprite rect is copied as is.
            if (m_Sprite != null)
            {
                ((RectTransform)transform).sizeDelta = m_Sprite.rect.size;
            }
        }
    }
}
