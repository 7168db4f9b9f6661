using UnityEngine;

// The game calls it as GameObjectUtils.FindInParents<T>(go) and as go.FindInParents<T>() from PokerKO.UI.Components,
// which imports nothing of SyroLio, so it stands in the global namespace.
public static class GameObjectUtils
{
    // The first T on the object or one of its parents, or null.
    public static T FindInParents<T>(this GameObject go) where T : Component
    {
        return go == null ? null : go.GetComponentInParent<T>();
    }
}
