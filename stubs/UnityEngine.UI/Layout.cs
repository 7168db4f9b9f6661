// Stands in for Unity's ScrollRect, CanvasScaler and GraphicRaycaster: they keep their settings and position (nothing is laid out or drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform m_Content;

        [SerializeField]
        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        [SerializeField]
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set
            {
                if (value == m_NormalizedPosition)
                {
                    return;
                }
                m_NormalizedPosition = value;
                m_OnValueChanged.Invoke(value);
            }
        }

        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            set { normalizedPosition = new Vector2(m_NormalizedPosition.x, value); }
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        // The game copies the mode from one scaler to another and names no value.
        public enum ScaleMode
        {
        }

        [field: SerializeField]
        public ScaleMode uiScaleMode { get; set; }

        [field: SerializeField]
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);

        [field: SerializeField]
        public float matchWidthOrHeight { get; set; }

        [field: SerializeField]
        public float referencePixelsPerUnit { get; set; } = 100f;
    }

    public class GraphicRaycaster : UIBehaviour
    {
        // The game copies the setting from one raycaster to another and names no value.
        public enum BlockingObjects
        {
        }

        [field: SerializeField]
        public BlockingObjects blockingObjects { get; set; }

        [field: SerializeField]
        public bool ignoreReversedGraphics { get; set; } = true;
    }
}
