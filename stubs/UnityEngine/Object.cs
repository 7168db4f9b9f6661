// Stands in for Unity's UnityEngine.Object: names, destroy (at the end of the frame), instantiate, find; destroyed objects compare equal to null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private readonly int _id = ++_nextId;
        private string _name = string.Empty;
        internal bool _destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !IsAlive(a), bNull = !IsAlive(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return _id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        #region Destroy

        public static void Destroy(Object obj)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            World.DestroyLater(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go._kind = GameObject.Kind.DontDestroy;
        }

        #endregion

        #region Instantiate

        // A copy of a GameObject (the only kind the game copies): its hierarchy, components and serialized fields.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Anything that is not a GameObject, such as a component, makes source null here and
            // throws as if original were null, where Unity would copy the component's GameObject
            // and return the copied component.
            var source = original as GameObject;
            if (!IsAlive(source))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return (T)(Object)Cloner.Clone(source);
        }

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in World.LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (var c in go._components)
                {
                    if (type.IsInstanceOfType(c) && IsAlive(c) && (!(c is Behaviour) || ((Behaviour)c).enabled))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        #endregion
    }
}
