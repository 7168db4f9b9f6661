// Stands in for Unity's UnityEngine.GameObject: components, activity, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Where a root object lives: the loaded scene, kept across loads, or an asset (a prefab template, not live).
        internal enum Kind
        {
            Scene,
            DontDestroy,
            Asset
        }

        internal Kind _kind;
        internal readonly List<Component> _components = new List<Component>();
        internal bool _dying;
        private bool _activeSelf = true;
        private readonly Transform _transform;

        public GameObject(string name)
        {
            this.name = name;
            _kind = World.NewObjectKind;
            // Every object gets a RectTransform here, where Unity gives a new GameObject a plain
            // Transform.
            _transform = new RectTransform();
            _transform._gameObject = this;
            _components.Add(_transform);
            World.Register(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        #region Activity

        internal GameObject Root
        {
            get { return _transform.root.gameObject; }
        }

        // Live: in a scene (not a prefab template) and not destroyed.
        internal bool IsLive
        {
            get { return !_destroyed && Root._kind != Kind.Asset; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!IsLive)
                {
                    return false;
                }
                for (var t = _transform; t != null; t = t._parent)
                {
                    if (!t.gameObject._activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            World.Refresh(this);
        }

        #endregion

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return _transform;
            }
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add " + componentType.Name + " to " + name);
                return null;
            }
            // Only RequireComponent is honoured here; a type marked DisallowMultipleComponent is
            // added a second time, where Unity refuses the second one.
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!require.m_Type0.IsAbstract && GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component._gameObject = this;
            _components.Add(component);
            var mb = component as MonoBehaviour;
            if (mb != null)
            {
                World.Sync(mb);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
            {
                if (type.IsInstanceOfType(c) && IsAlive(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return GetComponents(typeof(T)).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return _components.Where(c => type.IsInstanceOfType(c) && IsAlive(c)).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            // This walks every parent whether active or not, unlike Unity's GetComponentInParent
            // without includeInactive, which skips components on inactive GameObjects.
            for (var t = _transform; t != null; t = t._parent)
            {
                var c = t.gameObject.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        #endregion

        // Finds an active object by name, or by a path "A/B" (matched at the end of the object's path).
        public static GameObject Find(string name)
        {
            return World.FindActive(name).FirstOrDefault();
        }
    }
}
