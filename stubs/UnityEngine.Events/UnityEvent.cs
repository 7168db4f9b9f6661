// Stands in for Unity's UnityEvent and UnityAction: listeners added by code, called in order by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        private List<Delegate> _listeners = new List<Delegate>();

        protected void Add(Delegate call)
        {
            _listeners.Add(call);
        }

        protected void Remove(Delegate call)
        {
            int index = _listeners.LastIndexOf(call);
            if (index >= 0)
            {
                _listeners.RemoveAt(index);
            }
        }

        protected Delegate[] Listeners
        {
            get { return _listeners.ToArray(); }
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public int GetPersistentEventCount()
        {
            return 0;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in Listeners)
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Listeners)
            {
                call(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> call in Listeners)
            {
                call(arg0, arg1);
            }
        }
    }
}
