using System;
using System.Linq;
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace SyroLio.UI
{
    // Scenes and panels: Load(type, args) loads the scene of a controller class ([UISceneName]); the controller starts
    // there with those args once its triggers have finished (see UIController).
    public static class UIManager
    {
        private const int kBlockerSortingOrder = 1000;

        private static Type _loadingControllerType;
        private static object[] _loadingArgs;
        private static GameObject _blocker;

        public static UISceneController CurrentSceneController { get; private set; }

        public static AsyncOperation Load(Type controllerType, params object[] args)
        {
            var sceneName = (UISceneNameAttribute)Attribute.GetCustomAttribute(controllerType, typeof(UISceneNameAttribute), true);
            if (sceneName == null)
            {
                throw new ArgumentException(controllerType.Name + " names no scene ([UISceneName])");
            }

            _loadingControllerType = controllerType;
            _loadingArgs = args;
            return SceneManager.LoadSceneAsync(sceneName.SceneName);
        }

        // Instantiates the panel's prefab under the canvas, on a canvas of its own, and gives it both canvases
        // (SetCanvases).
        public static PopUpWindowController CreateSubPanel(Type panelType, Canvas parentCanvas)
        {
            var panel = (PopUpWindowController)PrefabFactory.CreateInstance(panelType);
            panel.transform.SetParent(parentCanvas.transform, false);

            var canvas = panel.GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = panel.gameObject.AddComponent<Canvas>();
                panel.gameObject.AddComponent<GraphicRaycaster>();
            }

            canvas.overrideSorting = true;
            canvas.sortingOrder = parentCanvas.sortingOrder + 1;
            panel.SetCanvases(parentCanvas, canvas);
            return panel;
        }

        // A screen-wide layer above every canvas that takes the input while shown.
        public static void ShowBlocker()
        {
            if (_blocker == null)
            {
                _blocker = new GameObject("Blocker");
                Object.DontDestroyOnLoad(_blocker);
                var canvas = _blocker.AddComponent<Canvas>();
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                canvas.sortingOrder = kBlockerSortingOrder;
                _blocker.AddComponent<GraphicRaycaster>();
                var image = _blocker.AddComponent<Image>();
                image.color = Color.clear;
                image.raycastTarget = true;
            }

            _blocker.SetActive(true);
        }

        public static void HideBlocker()
        {
            if (_blocker != null)
            {
                _blocker.SetActive(false);
            }
        }

        // Called by a controller when its scene is there: it becomes the current one and gets the args of its Load.
        internal static object[] OnControllerLoaded(UIController controller)
        {
            var sceneController = controller as UISceneController;
            if (sceneController != null)
            {
                CurrentSceneController = sceneController;
            }

            if (_loadingControllerType == null || !_loadingControllerType.IsInstanceOfType(controller))
            {
                return null;
            }

            var args = _loadingArgs;
            _loadingControllerType = null;
            _loadingArgs = null;
            return args;
        }

        // The strategy from the first live UIManagerHandler that gives a factory, else from the default factory.
        internal static UIControllerStrategy CreateStrategy(UIController controller)
        {
            UIControllerStrategy strategy = null;
            foreach (var handler in Object.FindObjectsOfType<MonoBehaviour>().OfType<UIManagerHandler>())
            {
                var factory = handler.GetStrategyFactory();
                strategy = factory != null ? factory.CreateStrategy(controller) : null;
                if (strategy != null)
                {
                    break;
                }
            }

            if (strategy == null)
            {
                strategy = new DefaultAppStrategyFactory().CreateStrategy(controller);
            }

            if (strategy != null)
            {
                strategy.SetController(controller);
            }

            return strategy;
        }
    }
}
