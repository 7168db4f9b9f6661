/*
 * Drives the splash progress slider in two phases: scene loading maps AsyncOperation progress onto
 * the first 20 percent, and prefab loading runs a timed curve from 20 to 100 percent. OnGUI
 * re-evaluates whichever curves are set on each GUI event.
 */
namespace PokerKO.UI.Components.SplashLoading
{
    using SyroLio.UI;
    using UnityEngine;

    public sealed class SplashLoadingController : MGComponent
    {
        [SerializeField]
        private GameObject _backgroundNormal;
        [SerializeField]
        private GameObject _backgroundWide;
        [SerializeField]
        private SplashLoadingSlider _splashLoadingSlider;

        private AsyncOperation _loadingOperation;
        private AnimationCurve _sceneLoadingPercentageCurve;
        private AnimationCurve _prefabsLoadingPercentageCurve;

        protected override void OnStart()
        {
            base.OnStart();
        }

        public void StartSceneLoadingAnimation(AsyncOperation loadingOperation)
        {
            this._splashLoadingSlider.SetValue(0f);
            this._loadingOperation = loadingOperation;
            // Linear from progress 0 to 0.9 onto slider values 0 to 0.2; for example, progress
            // 0.45 gives 0.1.
            this._sceneLoadingPercentageCurve = AnimationCurve.Linear(0f, 0f, 0.9f, 0.2f);
        }

        public void StartPrefabsLoadingAnimation(float timePerTwentyPercent)
        {
            // Four more 20 percent steps cover 0.2 to 1; for example, 0.5 seconds per step gives 2
            // seconds.
            var prefabLoadingTime = timePerTwentyPercent * 4;
            this._splashLoadingSlider.SetValue(0.2f);
            this._prefabsLoadingPercentageCurve = AnimationCurve.Linear(Time.time, 0.2f, Time.time + prefabLoadingTime, 1f);
        }

        private void OnGUI()
        {
            if (null != this._sceneLoadingPercentageCurve)
            {
                this._splashLoadingSlider.SetValue(this._sceneLoadingPercentageCurve.Evaluate(this._loadingOperation.progress));
            }

            // Evaluated after the scene curve, so once prefab loading starts, its value wins.
            if (null != this._prefabsLoadingPercentageCurve)
            {
                this._splashLoadingSlider.SetValue(this._prefabsLoadingPercentageCurve.Evaluate(Time.time));
            }   
        }
    }
}
