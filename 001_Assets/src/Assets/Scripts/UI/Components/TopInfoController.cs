/*
 * Shows the player's chip balance and level in a top bar, forwards store button clicks, and can
 * animate a chip increase. Applying a non-null profile also builds the store button's model from
 * the app's store promotion end time. Model changes rewrite the wallet and level texts. The
 * increase animation counts a local copy of the chip value up, redrawing the wallet text on each
 * update. Only when the count finishes is the amount added to the model, which is then marked
 * changed. OnStart subscribes to the store button, and OnReleaseResources unsubscribes and kills
 * any running tween.
 */
using System;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

using SyroLio.Core;
using SyroLio.UI;

namespace PokerKO.UI.Components
{
    public abstract class TopInfoController : MGComponentWithModel<Domain.PlayerProfile>
    {
        [SerializeField] protected Text _wallet;
        [SerializeField] private Text _level;
        [SerializeField] private Lobby.Components.StoreButtonController _storeButtonController;
        [SerializeField] protected Slider _currentExperienceSlider;

        public event Action StoreButtonClicked;

        public Lobby.Components.StoreButtonController StoreButtonController => _storeButtonController;

        /// <summary>
        /// Holds the running balance tween so that a new animation or a release can stop it.
        /// </summary>
        private Tweener _chipsTweener;

        protected override void OnStart()
        {
            base.OnStart();
            _storeButtonController.StoreButtonClicked += OnStoreButtonClicked;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _storeButtonController.StoreButtonClicked -= OnStoreButtonClicked;
            if (_chipsTweener != null)
                _chipsTweener.Kill();
        }

        protected override void OnApplyModel(Domain.PlayerProfile model)
        {
            base.OnApplyModel(model);
            // A null model leaves the store button's current model in place.
            if (model == null)
                return;
            _storeButtonController.Model = new Lobby.Components.StoreButtonModel(AppModel.Instance.StorePromotionEndTime);
        }

        protected override void OnModelChanged(Domain.PlayerProfile model)
        {
            // The chip count is formatted with thousand separators under a "$" caption in the
            // configured cyan colour.
            _wallet.text = UIService.FormTextWithCaption(
                "$",
                UIService.FormatNumberWithThousandSeperator(
                    model.Stats.Chips
                ),
                AppConfig.ColorsConfig.Cyan
            );
            _level.text = string.Format(AppConfig.TextsConfig.Config.LobbySceneStrings.Level, model.Stats.Level);
        }

        public void WalletBalanceIncreaseAnimation(int amount, float animationDuration)
        {
            // Kill(true) completes the previous tween, so its OnComplete adds its amount to the
            // model before the new start value is read. For example, with a balance of 1000 and a
            // +500 tween still running, a +200 call first moves the model to 1500 and then counts
            // from 1500 to 1700.
            if (_chipsTweener != null)
                _chipsTweener.Kill(true);
            var currentChips = Model.Stats.Chips;

            // Tweens the local integer linearly from the current balance to balance plus amount.
            // The wallet text therefore shows intermediate values, while the model keeps the old
            // balance.
            _chipsTweener = DOTween.To(() => currentChips, x => currentChips = x, currentChips + amount, animationDuration)
                .SetEase(Ease.Linear)
                .OnUpdate(() =>
                {
                    _wallet.text = UIService.FormTextWithCaption(
                        "$",
                        UIService.FormatNumberWithThousandSeperator(
                            currentChips
                        ),
                        AppConfig.ColorsConfig.Cyan
                    );
                })
                .OnComplete(() =>
                {
                    OnWalletBalanceIncreaseAnimationComplete(amount);
                })
                .Play();
        }

        private void OnWalletBalanceIncreaseAnimationComplete(int increaseAmount)
        {
            // This is the only place the model's chips change, so an animation killed without
            // completion never adds its amount.
            Model.Stats.Chips += increaseAmount;
            Model.SetChanged();
        }

        private void OnStoreButtonClicked()
        {
            ActionUtils.SafeInvoke(StoreButtonClicked);
        }
    }
}
