// Stands in for Unity's Component, Behaviour and MonoBehaviour (coroutines); the lifecycle itself runs in World.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject?.transform; }
        }

        public override string name
        {
            get { return _gameObject != null ? _gameObject.name : base.name; }
            set
            {
                if (_gameObject != null)
                {
                    _gameObject.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                // Only a MonoBehaviour on an object is synced with World here, so toggling another
                // Behaviour such as a Canvas just stores the flag, whereas in Unity a disabled
                // Canvas stops drawing.
                var mb = this as MonoBehaviour;
                if (mb != null && _gameObject != null)
                {
                    World.Sync(mb);
                }
            }
        }

        // For a copy being built: no lifecycle call.
        internal void SetEnabledSilently(bool value)
        {
            _enabled = value;
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state, kept by World.
        internal bool _awoken;
        internal bool _onEnableCalled;
        internal bool _started;
        internal bool _onDestroyCalled;

        #region Coroutines

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (_gameObject == null || !_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Scheduler.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Scheduler.Stop(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            Scheduler.Stop(this, c => true);
        }

        #endregion
    }
}
