// Stands in for Unity's Canvas and CanvasGroup (UnityEngine namespace): they keep their state; CanvasGroup gates clicks and interactivity below it.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0
    }

    public sealed class Canvas : Behaviour
    {
        [field: SerializeField]
        public RenderMode renderMode { get; set; }
        [field: SerializeField]
        public int sortingOrder { get; set; }
        [field: SerializeField]
        public bool overrideSorting { get; set; }
        [field: SerializeField]
        public float scaleFactor { get; set; } = 1f;
        [field: SerializeField]
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [field: SerializeField]
        public float alpha { get; set; } = 1f;
        [field: SerializeField]
        public bool interactable { get; set; } = true;
        [field: SerializeField]
        public bool blocksRaycasts { get; set; } = true;
    }
}
