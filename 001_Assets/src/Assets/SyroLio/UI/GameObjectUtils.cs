using UnityEngine;

namespace SyroLio.UI
{
    public static class GameObjectUtils
    {
        // The first T on the object or one of its parents, or null.
        public static T FindInParents<T>(GameObject go) where T : Component
        {
            if (go == null)
            {
                return null;
            }

            for (var t = go.transform; t != null; t = t.parent)
            {
                var component = t.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }

            return null;
        }
    }
}
