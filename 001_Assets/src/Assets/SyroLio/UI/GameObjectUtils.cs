using UnityEngine;

namespace SyroLio.UI
{
    public static class GameObjectUtils
    {
        // The first T on the object or one of its parents, or null.
        public static T FindInParents<T>(GameObject go) where T : Component
        {
            return go == null ? null : go.GetComponentInParent<T>();
        }
    }
}
