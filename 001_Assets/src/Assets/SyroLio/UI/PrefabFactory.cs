using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SyroLio.UI
{
    // Instantiates the prefab of a component class (the Resources prefab named like the class) and gives its component.
    public static class PrefabFactory
    {
        public static T CreateInstance<T>() where T : Component
        {
            return (T)CreateInstance(typeof(T));
        }

        public static Component CreateInstance(Type type)
        {
            var prefab = UnityEngine.Resources.Load<GameObject>(type.Name);
            if (prefab == null)
            {
                throw new InvalidOperationException("No prefab for " + type.Name);
            }

            var instance = Object.Instantiate(prefab);
            instance.name = type.Name;
            return instance.GetComponent(type);
        }
    }
}
