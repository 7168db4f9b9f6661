/*
 * Keeps one component per type T in the static _instance, which is set by Awake, by a scene lookup
 * or by Create. Awake destroys later duplicates, and OnDestroy clears the field, so the next use
 * of Instance can find or create one again. Subclasses hook Init (run in Awake), OnStart (Start)
 * and OnReleaseResources (the registered instance's destruction).
 */
using System;
using SyroLio.Core.InitializationStrategy;
using UnityEngine;

namespace SyroLio.Core
{
    // The one instance of T: Instance finds it or, on first use, creates it on a GameObject of its own that survives
    // scene loads. A [CustomInitializedMono] class is created only by Initialize(); until then Instance is null.
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // A T already placed in a loaded scene is used before any new one is created.
                    _instance = FindObjectOfType<T>();
                    if (_instance == null && !Attribute.IsDefined(typeof(T), typeof(CustomInitializedMonoAttribute), true))
                    {
                        Create();
                    }
                }

                return _instance;
            }
        }

        public static void Initialize()
        {
            if (Instance == null)
            {
                Create();
            }
        }

        private static void Create()
        {
            var go = new GameObject(typeof(T).Name);
            DontDestroyOnLoad(go);
            // AddComponent runs Awake before it returns, so the new component is already
            // registered; this assignment stores the same object.
            _instance = go.AddComponent<T>();
        }

        protected virtual void Init()
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnReleaseResources()
        {
        }

        protected virtual void Update()
        {
        }

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
            }
            else if (_instance != this)
            {
                Debug.LogWarning(string.Format("A second {0} was removed", typeof(T).Name));
                // Only the component is removed, its GameObject stays; the return skips Init for
                // the duplicate.
                Destroy(this);
                return;
            }

            // Unity keeps only root objects across scene loads, so a child instance stays with its
            // parent.
            if (transform.parent == null)
            {
                DontDestroyOnLoad(gameObject);
            }

            Init();
        }

        private void Start()
        {
            OnStart();
        }

        private void OnDestroy()
        {
            // A destroyed duplicate must not clear or release the registered instance.
            if (_instance != this)
            {
                return;
            }

            OnReleaseResources();
            _instance = null;
        }
    }
}
