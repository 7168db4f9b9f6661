// Stands in for Unity's SceneManager: a scene is built from the root components the host registered for its name (Player.RegisterScene),
// its canvases as the editor makes them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private sealed class Load
        {
            public string Name;
            public AsyncOperation Operation;
            public bool Prepared;
        }

        private static readonly List<Load> _pending = new List<Load>();

        // Loads at the end of the current frame, as Unity does.
        public static void LoadScene(string sceneName)
        {
            if (Check(sceneName))
            {
                _pending.Add(new Load { Name = sceneName, Prepared = true });
            }
        }

        // Completes on a later frame: progress 0.9 first, then the scene is built, progress 1 and isDone.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            if (Check(sceneName))
            {
                _pending.Add(new Load { Name = sceneName, Operation = op });
            }
            return op;
        }

        private static bool Check(string sceneName)
        {
            if (Player.SceneRoots(sceneName) != null)
            {
                return true;
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered (Player.RegisterScene).");
            return false;
        }

        internal static void Reset()
        {
            _pending.Clear();
        }

        internal static void ProcessLoads()
        {
            foreach (var load in _pending.ToArray())
            {
                if (!load.Prepared)
                {
                    load.Prepared = true;
                    load.Operation.SetProgress(0.9f);
                    continue;
                }
                _pending.Remove(load);
                Build(load.Name);
                load.Operation?.Complete();
            }
        }

        // A scene's canvas (one not under another) carries what Unity's editor gives a new one: a CanvasScaler and a GraphicRaycaster.
        private static void AddCanvasParts(GameObject go, bool underCanvas)
        {
            if (go.GetComponent<Canvas>() != null && !underCanvas)
            {
                go.AddComponent<UI.CanvasScaler>();
                go.AddComponent<UI.GraphicRaycaster>();
                underCanvas = true;
            }
            foreach (Transform child in go.transform)
            {
                AddCanvasParts(child.gameObject, underCanvas);
            }
        }

        // Destroys the previous scene's objects (not DontDestroyOnLoad ones), builds the new roots, then wakes them all.
        private static void Build(string sceneName)
        {
            World.DestroyScene();
            var roots = Player.SceneRoots(sceneName).Select(type => Builder.Build(type)).ToArray();
            foreach (var root in roots)
            {
                root._kind = GameObject.Kind.Scene;
                AddCanvasParts(root, false);
            }
            foreach (var root in roots)
            {
                World.Refresh(root);
            }
            Player.Print("Scene: " + sceneName);
        }
    }
}
