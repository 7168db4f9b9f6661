// Stands in for Unity's coroutines, yield instructions and AsyncOperation, run on the engine clock.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _wait;
        internal float _waitUntil;
        internal int _yieldFrame;
        internal bool _done;
    }

    /// <summary>
    /// Unlike Unity's AsyncOperation, this one has no completed event and no allowSceneActivation,
    /// and its progress and isDone change only through SetProgress and Complete.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        private float _progress;
        private bool _isDone;

        public float progress
        {
            get { return _progress; }
        }

        public bool isDone
        {
            get { return _isDone; }
        }

        internal void SetProgress(float value)
        {
            _progress = value;
        }

        internal void Complete()
        {
            _progress = 1f;
            _isDone = true;
        }
    }

    internal static class Scheduler
    {
        private static readonly List<Coroutine> _running = new List<Coroutine>();

        internal static void Clear()
        {
            _running.Clear();
        }

        #region Coroutines

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { _owner = owner };
            c._stack.Push(routine);
            _running.Add(c);
            Step(c);
            return c;
        }

        // Runs the coroutine up to its next wait.
        private static void Step(Coroutine c)
        {
            while (!c._done)
            {
                if (c._stack.Count == 0)
                {
                    Finish(c);
                    return;
                }
                var top = c._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (!moved)
                {
                    c._stack.Pop();
                    continue;
                }
                var yielded = top.Current;
                var nested = yielded as IEnumerator;
                if (nested != null)
                {
                    c._stack.Push(nested);
                    continue;
                }
                c._wait = yielded;
                c._yieldFrame = Time.frameCount;
                var seconds = yielded as WaitForSeconds;
                if (seconds != null)
                {
                    c._waitUntil = Time.time + seconds._seconds;
                }
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c._done = true;
            _running.Remove(c);
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c._wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || Time.frameCount <= c._yieldFrame)
            {
                return false;
            }
            if (c._wait is WaitForSeconds)
            {
                return Time.time >= c._waitUntil - 1e-5f;
            }
            var other = c._wait as Coroutine;
            if (other != null)
            {
                return other._done;
            }
            var op = c._wait as AsyncOperation;
            if (op != null)
            {
                return op.isDone;
            }
            return true;
        }

        // Resumes the coroutines whose wait is over: after Update (endOfFrame false) or at the end of the frame.
        internal static void Resume(bool endOfFrame)
        {
            foreach (var c in _running.ToArray())
            {
                if (c._done)
                {
                    continue;
                }
                if (!Object.IsAlive(c._owner) || c._owner._onDestroyCalled || !c._owner.gameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                if (Ready(c, endOfFrame))
                {
                    c._wait = null;
                    Step(c);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in _running.ToArray())
            {
                if (ReferenceEquals(c._owner, owner) && which(c))
                {
                    Finish(c);
                }
            }
        }

        #endregion
    }
}
