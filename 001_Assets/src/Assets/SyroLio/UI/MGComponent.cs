/*
 * MGComponent turns Unity's Awake, Start, Update and OnDestroy messages into virtual hooks. Start
 * runs OnStart, then sets IsStarted, then runs OnStarted. MGComponentWithModel builds on these
 * hooks: the Model setter moves observation from the old model to the new one and calls
 * OnApplyModel at once. It calls OnModelChanged right away only after start; before start it
 * leaves a flag that OnStarted reads. Changes reported through IObserver reach OnModelChanged only
 * once started, and MGComponentWithModelView registers a second observer, ObserverView, alongside
 * the component.
 */
using System;
using SyroLio.Core;
using UnityEngine;

namespace SyroLio.UI
{
    // The base of the game's view components: OnStart when the component starts, OnUpdate every frame,
    // OnReleaseResources when it is destroyed.
    public abstract class MGComponent : MonoBehaviour
    {
        private Transform _cachedTransform;

        protected bool IsStarted { get; private set; }

        public Transform CachedTransform
        {
            get
            {
                if (_cachedTransform == null)
                {
                    _cachedTransform = transform;
                }

                return _cachedTransform;
            }
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnReleaseResources()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
            OnReleaseResources();
        }

        protected virtual void OnAwake()
        {
        }

        protected virtual void OnStarted()
        {
        }

        private void Awake()
        {
            OnAwake();
        }

        private void Start()
        {
            OnStart();
            // IsStarted is set between OnStart and OnStarted, so a Model assigned inside OnStart
            // still counts as pending and is shown by OnStarted.
            IsStarted = true;
            OnStarted();
        }

        private void Update()
        {
            OnUpdate();
        }
    }

    // A component showing a model: setting Model applies it (OnApplyModel, then OnModelChanged when not null) and
    // observes it, so that every SetChanged of the model calls OnModelChanged. A component not started yet shows
    // its model (OnModelChanged) when it starts, after OnStart.
    public abstract class MGComponentWithModel<T> : MGComponent, IObserver where T : Observable
    {
        private T _model;
        private bool _changePending;
        /// <summary>
        /// Null until IsActivatedWithModel first reads the attribute, then cached for the
        /// component's lifetime.
        /// </summary>
        private bool? _activatedWithModel;

        public T Model
        {
            get { return _model; }
            set
            {
                if (_model != null)
                {
                    Unobserve(_model);
                }

                _model = value;
                if (IsActivatedWithModel)
                {
                    // With [ActivationWithModel], null hides the object and any model shows it;
                    // this runs before OnApplyModel, so a hidden object still gets
                    // OnApplyModel(null).
                    gameObject.SetActive(value != null);
                }

                if (value != null)
                {
                    Observe(value);
                }

                // Runs on every assignment, including null and the same model again;
                // OnModelChanged never runs for null.
                OnApplyModel(value);
                if (IsStarted)
                {
                    Changed(value);
                }
                else
                {
                    // Only the flag is kept, so several assignments before start yield one
                    // OnModelChanged with the model current when OnStarted runs.
                    _changePending = true;
                }
            }
        }

        // [ActivationWithModel]: the object is active only while it has a model.
        private bool IsActivatedWithModel
        {
            get
            {
                if (!_activatedWithModel.HasValue)
                {
                    _activatedWithModel = Attribute.IsDefined(GetType(), typeof(ActivationWithModelAttribute), true);
                }

                return _activatedWithModel.Value;
            }
        }

        protected virtual void OnApplyModel(T model)
        {
        }

        protected abstract void OnModelChanged(T model);

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            if (_model != null)
            {
                Unobserve(_model);
            }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            if (IsActivatedWithModel && _model == null)
            {
                // An object marked [ActivationWithModel] that wakes without a model stays hidden
                // until one is assigned.
                gameObject.SetActive(false);
            }
        }

        protected override void OnStarted()
        {
            base.OnStarted();
            if (_changePending)
            {
                _changePending = false;
                Changed(_model);
            }
        }

        private void Changed(T model)
        {
            // The null check keeps OnModelChanged from ever seeing a null model.
            if (model != null && _model == model)
            {
                OnModelChanged(model);
            }
        }

        protected virtual void Observe(T model)
        {
            model.AddObserver(this);
        }

        protected virtual void Unobserve(T model)
        {
            model.RemoveObserver(this);
        }

        void IObserver.OnObservableChanged(Observable observable)
        {
            // Drops notifications from any other observable and any before start.
            if (observable == _model && IsStarted)
            {
                OnModelChanged(_model);
            }
        }
    }

    // A component with a model that also has a separate view observing the same model.
    public abstract class MGComponentWithModelView<T> : MGComponentWithModel<T> where T : Observable
    {
        protected virtual IObserver ObserverView
        {
            // Null by default, so only the component itself observes the model.
            get { return null; }
        }

        protected override void Observe(T model)
        {
            base.Observe(model);
            if (ObserverView != null)
            {
                model.AddObserver(ObserverView);
            }
        }

        protected override void Unobserve(T model)
        {
            base.Unobserve(model);
            if (ObserverView != null)
            {
                model.RemoveObserver(ObserverView);
            }
        }
    }

    /// <summary>
    /// Inherited, so subclasses of a marked component also toggle activation with their model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ActivationWithModelAttribute : Attribute
    {
    }
}
