using System;
using UnityEngine;

namespace SyroLio.UI
{
    // A controller of UI. When its scene is there it waits for its [UIControllerTrigger...] attributes to finish,
    // gets its strategy, then starts: OnStart(args) with the arguments UIManager.Load was given, OnStart() without.
    public abstract class UIController : MonoBehaviour
    {
        protected UIControllerStrategy _strategy;

        private object[] _args;
        private int _pendingTriggers;

        public bool IsStarted { get; private set; }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStart(params object[] args)
        {
        }

        protected virtual void OnReleaseResources()
        {
        }

        private void Awake()
        {
            _args = UIManager.OnControllerLoaded(this);
        }

        private void Start()
        {
            var triggers = (UIControllerTriggerAttribute[])GetType().GetCustomAttributes(typeof(UIControllerTriggerAttribute), true);
            _pendingTriggers = triggers.Length;
            if (_pendingTriggers == 0)
            {
                StartController();
                return;
            }

            foreach (var trigger in triggers)
            {
                trigger.Begin(this, OnTriggerFinished);
            }
        }

        private void OnTriggerFinished()
        {
            if (--_pendingTriggers == 0)
            {
                StartController();
            }
        }

        private void StartController()
        {
            // the scene may be gone while a trigger waited
            if (IsStarted || this == null)
            {
                return;
            }

            _strategy = UIManager.CreateStrategy(this);
            IsStarted = true;
            if (_args != null && _args.Length > 0)
            {
                OnStart(_args);
            }
            else
            {
                OnStart();
            }
        }

        private void OnDestroy()
        {
            if (IsStarted)
            {
                OnReleaseResources();
            }
        }
    }

    // The controller of a scene (one per scene, named by [UISceneName]).
    public abstract class UISceneController : UIController
    {
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class UISceneNameAttribute : Attribute
    {
        public UISceneNameAttribute(string sceneName)
        {
            SceneName = sceneName;
        }

        public string SceneName { get; private set; }
    }

    // A condition a controller waits for before it starts: OnControllerStart begins it, FinishTrigger ends it.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public abstract class UIControllerTriggerAttribute : Attribute
    {
        private Action _finished;

        public abstract void OnControllerStart(UIController controller);

        protected void FinishTrigger()
        {
            var finished = _finished;
            _finished = null;
            if (finished != null)
            {
                finished();
            }
        }

        internal void Begin(UIController controller, Action finished)
        {
            _finished = finished;
            OnControllerStart(controller);
        }
    }
}
