// Stands in for Unity's player loop internals: the objects of the world, the lifecycle calls in Unity's order, destroys, the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        private const int kMaxStartPasses = 10;
        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> _pendingDestroys = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        // Kind given to new root objects: Asset while the stand-in builds a prefab or a scene, Scene otherwise.
        internal static GameObject.Kind NewObjectKind = GameObject.Kind.Scene;

        #region Registry

        internal static void Register(GameObject go)
        {
            _roots.Add(go);
        }

        internal static void Unroot(GameObject go)
        {
            _roots.Remove(go);
        }

        internal static void Reroot(GameObject go)
        {
            if (!_roots.Contains(go))
            {
                _roots.Add(go);
            }
        }

        internal static int RootIndex(GameObject go)
        {
            return Roots().ToList().IndexOf(go);
        }

        internal static void SetRootIndex(GameObject go, int index)
        {
            _roots.Remove(go);
            _roots.Insert(Math.Max(0, Math.Min(index, _roots.Count)), go);
        }

        // The live root objects (loaded scene and DontDestroyOnLoad), in order.
        internal static IEnumerable<GameObject> Roots()
        {
            return _roots.Where(go => go.IsLive).ToArray();
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            var all = new List<GameObject>();
            foreach (var root in Roots())
            {
                Collect(root, all);
            }
            return all;
        }

        internal static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var child in go.transform._children.ToArray())
            {
                Collect(child.gameObject, into);
            }
        }

        // Active objects named so, or whose path ends with the given "A/B"; a name "A#N" is the Nth of the active siblings named A (see Label).
        internal static List<GameObject> FindActive(string nameOrPath)
        {
            var names = nameOrPath.Split('/');
            return LiveObjects().Where(go => go.activeInHierarchy && EndsWith(go, names)).ToList();
        }

        private static bool EndsWith(GameObject go, string[] names)
        {
            var t = go.transform;
            for (int i = names.Length - 1; i >= 0; i--, t = t._parent)
            {
                if (t == null || !(names[i] == t.name || names[i] == Label(t.gameObject)))
                {
                    return false;
                }
            }
            return true;
        }

        // What names an active object among its siblings: its name, with "#N" for the Nth when several active siblings have that name.
        internal static string Label(GameObject go)
        {
            var parent = go.transform._parent;
            var siblings = parent != null ? parent._children.Select(c => c.gameObject) : Roots();
            var same = siblings.Where(o => o.name == go.name && o.activeInHierarchy).ToList();
            return same.Count > 1 ? go.name + "#" + (same.IndexOf(go) + 1) : go.name;
        }

        // The path of labels that names an active object.
        internal static string LabelPath(GameObject go)
        {
            var path = Label(go);
            for (var t = go.transform._parent; t != null; t = t._parent)
            {
                path = Label(t.gameObject) + "/" + path;
            }
            return path;
        }

        #endregion

        #region Lifecycle

        // Brings the lifecycle of every behaviour under go in line with its state (Awake, OnEnable, OnDisable), parents first.
        internal static void Refresh(GameObject go)
        {
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (var o in all)
            {
                foreach (var c in o._components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        Sync(mb);
                    }
                }
            }
        }

        internal static void Sync(MonoBehaviour mb)
        {
            if (mb._destroyed || mb._onDestroyCalled || mb._gameObject == null || mb._gameObject._dying)
            {
                return;
            }
            if (!mb._awoken)
            {
                if (!mb._gameObject.activeInHierarchy)
                {
                    return;
                }
                mb._awoken = true;
                _behaviours.Add(mb);
                Call(mb, "Awake");
                if (mb._destroyed || mb._onDestroyCalled)
                {
                    return;
                }
            }
            bool want = mb.enabled && mb._gameObject.activeInHierarchy;
            if (want != mb._onEnableCalled)
            {
                mb._onEnableCalled = want;
                Call(mb, want ? "OnEnable" : "OnDisable");
                if (!want && !mb._gameObject.activeInHierarchy)
                {
                    // Deactivating the object stops its coroutines (disabling the behaviour doesn't).
                    Scheduler.Stop(mb, c => true);
                }
            }
        }

        // A magic method (no parameters) declared by the class or a base below MonoBehaviour.
        private static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            MethodInfo found;
            if (_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition);
            }
            _methods[key] = found;
            return found;
        }

        internal static bool Has(MonoBehaviour mb, string name)
        {
            return FindMethod(mb.GetType(), name) != null;
        }

        // Calls a magic method (private or public, found by reflection as Unity does); an exception is logged and the frame goes on.
        internal static void Call(MonoBehaviour mb, string name)
        {
            var method = FindMethod(mb.GetType(), name);
            if (method == null)
            {
                return;
            }
            object result = null;
            try
            {
                result = method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            var routine = result as IEnumerator;
            if (routine != null && mb._gameObject.activeInHierarchy)
            {
                mb.StartCoroutine(routine);
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static bool Running(MonoBehaviour mb)
        {
            return !mb._destroyed && mb._onEnableCalled && !mb._onDestroyCalled;
        }

        #endregion

        #region Destroy

        internal static void DestroyLater(Object obj)
        {
            if (!_pendingDestroys.Contains(obj))
            {
                _pendingDestroys.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            var go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            var c = obj as Component;
            if (c == null || c._gameObject == null)
            {
                obj._destroyed = true;
                return;
            }
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                EndLife(mb, true);
                EndLife(mb, false);
            }
            // A Transform is removed here like any other component, unlike Unity, which refuses to
            // destroy a Transform component and logs an error instead.
            c._gameObject._components.Remove(c);
            c._destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go._dying || go._destroyed)
            {
                return;
            }
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (var o in all)
            {
                o._dying = true;
            }
            foreach (var pass in new[] { true, false })
            {
                foreach (var o in all)
                {
                    foreach (var mb in o._components.OfType<MonoBehaviour>().ToArray())
                    {
                        EndLife(mb, pass);
                    }
                }
            }
            var t = go.transform;
            if (t._parent != null)
            {
                t._parent._children.Remove(t);
                t._parent = null;
            }
            _roots.Remove(go);
            foreach (var o in all)
            {
                o._destroyed = true;
                foreach (var c in o._components)
                {
                    c._destroyed = true;
                }
            }
        }

        // First pass: OnDisable where OnEnable ran; second pass: OnDestroy where Awake ran.
        private static void EndLife(MonoBehaviour mb, bool disablePass)
        {
            if (disablePass)
            {
                if (mb._onEnableCalled)
                {
                    mb._onEnableCalled = false;
                    Call(mb, "OnDisable");
                }
            }
            else if (mb._awoken && !mb._onDestroyCalled)
            {
                mb._onDestroyCalled = true;
                Call(mb, "OnDestroy");
            }
            Scheduler.Stop(mb, c => true);
        }

        internal static void FlushDestroys()
        {
            for (int guard = 0; guard < 10 && _pendingDestroys.Count > 0; guard++)
            {
                var batch = _pendingDestroys.ToArray();
                _pendingDestroys.Clear();
                foreach (var obj in batch)
                {
                    if (Object.IsAlive(obj))
                    {
                        DestroyNow(obj);
                    }
                }
            }
        }

        // Destroys everything, DontDestroyOnLoad objects and prefab templates too (and what OnDestroy calls make meanwhile).
        internal static void DestroyAll()
        {
            for (int pass = 0; pass < 10 && _roots.Count > 0; pass++)
            {
                foreach (var root in _roots.ToArray())
                {
                    DestroyGameObject(root);
                }
            }
            foreach (var root in _roots)
            {
                root._destroyed = true;
            }
            _roots.Clear();
            _behaviours.Clear();
            _pendingDestroys.Clear();
        }

        internal static void DestroyScene()
        {
            foreach (var root in _roots.Where(r => r._kind == GameObject.Kind.Scene).ToArray())
            {
                DestroyGameObject(root);
            }
        }

        #endregion

        #region Frame

        internal static void StartPass()
        {
            for (int pass = 0; pass < kMaxStartPasses; pass++)
            {
                var toStart = _behaviours.Where(mb => Running(mb) && !mb._started).ToArray();
                if (toStart.Length == 0)
                {
                    return;
                }
                foreach (var mb in toStart)
                {
                    if (Running(mb) && !mb._started)
                    {
                        mb._started = true;
                        Call(mb, "Start");
                    }
                }
            }
        }

        internal static void UpdatePass(string method)
        {
            _behaviours.RemoveAll(mb => mb._destroyed || mb._onDestroyCalled);
            foreach (var mb in _behaviours.ToArray())
            {
                if (Running(mb) && mb._started && Has(mb, method))
                {
                    Call(mb, method);
                }
            }
        }

        internal static void Broadcast(string method)
        {
            foreach (var mb in _behaviours.ToArray())
            {
                if (Running(mb) && Has(mb, method))
                {
                    Call(mb, method);
                }
            }
        }

        #endregion
    }
}
