using UnityEngine;

namespace SyroLio.UI
{
    public static class RectTransformExtensions
    {
        // Stretches the rect over its whole parent: anchors at the parent's corners, no offsets.
        public static void FitToParentSize(this RectTransform rectTransform)
        {
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.sizeDelta = Vector2.zero;
            rectTransform.anchoredPosition = Vector2.zero;
        }
    }
}
