/*
 * Lobby hourly bonus widget. At start it creates the coin animation prefab that matches the screen
 * aspect ratio and parents it, hidden, under itself. When a model is applied, its state machine
 * enters the countdown state or the collectable state depending on whether the bonus is ready.
 * Model changes and Next calls do nothing here.
 */
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.UI.Lobby.Components.HourlyBonus.States;
using UnityEngine;

namespace PokerKO.UI.Lobby.Components.HourlyBonus
{
    [RequireComponent(typeof(HourlyBonusView))]
    public sealed class HourlyBonusController : MGComponentWithModelView<HourlyBonusData>, IStateMachineContainer
    {
        [SerializeField]
        internal HourlyBonusView View;
        public readonly StateMachine StateMachine;

        public HourlyBonusController()
        {
            // The state machine is built in the constructor with this controller as its container.
            StateMachine = new StateMachine(this);
        }

        public GameObject GameObject
        {
            get
            {
                return gameObject;
            }
        }

        protected override IObserver ObserverView
        {
            get
            {
                return View;
            }
        }

        public void Next(StateCommand previousState)
        {
        }

        protected override void OnStart()
        {
            base.OnStart();
            // For example, a 1920×1080 screen gives a ratio of about 1.78; the wide prefab is used
            // only when the ratio is strictly greater than WideScreenRatio.
            if (Screen.width/(float)Screen.height > AppConfig.GameConfig.WideScreenRatio)
            {
                View.CoinsAnimation = PrefabFactory.CreateInstance<HourlyBonusCoinsWideScreen>().gameObject;
            }
            else
            {
                View.CoinsAnimation = PrefabFactory.CreateInstance<HourlyBonusCoinsNormalScreen>().gameObject;
            }
            // Passing false to SetParent keeps the prefab's local position, rotation and scale
            // rather than its world placement.
            View.CoinsAnimation.transform.SetParent(transform,false);
            View.CoinsAnimation.SetActive(false);
        }

        protected override void OnApplyModel(HourlyBonusData model)
        {
            base.OnApplyModel(model);
            if (model == null)
            {
                // A null model leaves the current state unchanged.
                return;
            }
            if(!model.IsBonusReady)
            {
                StateMachine.ApplyState<HourlyBonusCountDownState>(this);
            }
            else
            {
                StateMachine.ApplyState<HourlyBonusCollectableState>(this);
            }
        }

        protected override void OnModelChanged(HourlyBonusData model)
        {
        }
    }
}
