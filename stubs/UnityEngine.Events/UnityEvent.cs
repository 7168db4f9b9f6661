// Stands in for Unity's UnityEvent<T0> and UnityAction<T0>: listeners added by code, called in order by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized]
        private List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            // Removes only the last copy of the call; Unity's RemoveListener removes every copy of
            // it.
            int index = _listeners.LastIndexOf(call);
            if (index >= 0)
            {
                _listeners.RemoveAt(index);
            }
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public void Invoke(T0 arg0)
        {
            foreach (var call in _listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
