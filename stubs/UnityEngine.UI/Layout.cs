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

        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public bool inertia { get; set; } = true;
        public Vector2 velocity { get; set; }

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

        public float horizontalNormalizedPosition
        {
            get { return m_NormalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, m_NormalizedPosition.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            set { normalizedPosition = new Vector2(m_NormalizedPosition.x, value); }
        }

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize = 0,
            ScaleWithScreenSize = 1,
            ConstantPhysicalSize = 2
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2
        }

        [field: SerializeField]
        public ScaleMode uiScaleMode { get; set; }

        [field: SerializeField]
        public ScreenMatchMode screenMatchMode { get; set; }

        [field: SerializeField]
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);

        [field: SerializeField]
        public float matchWidthOrHeight { get; set; }

        [field: SerializeField]
        public float referencePixelsPerUnit { get; set; } = 100f;

        [field: SerializeField]
        public float scaleFactor { get; set; } = 1f;
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects
        {
            None = 0,
            TwoD = 1,
            ThreeD = 2,
            All = 3
        }

        [field: SerializeField]
        public BlockingObjects blockingObjects { get; set; }

        [field: SerializeField]
        public bool ignoreReversedGraphics { get; set; } = true;
    }
}
