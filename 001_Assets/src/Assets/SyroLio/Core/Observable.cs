/*
 * Observers are kept once each, and null ones are ignored. SetChanged calls each of them on a copy
 * of the list, so an observer may add or remove observers while being notified.
 */
using System.Collections.Generic;

namespace SyroLio.Core
{
    public interface IObserver
    {
        void OnObservableChanged(Observable observable);
    }

    public abstract class Observable
    {
        private readonly List<IObserver> _observers = new List<IObserver>();

        public void AddObserver(IObserver observer)
        {
            if (observer != null && !_observers.Contains(observer))
            {
                _observers.Add(observer);
            }
        }

        public void RemoveObserver(IObserver observer)
        {
            _observers.Remove(observer);
        }

        public void SetChanged()
        {
            foreach (var observer in _observers.ToArray())
            {
                observer.OnObservableChanged(this);
            }
        }
    }
}
