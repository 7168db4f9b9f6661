/*
 * Drives the lobby store button. Clicks are forwarded as StoreButtonClicked, and the button
 * switches between normal and promotion visuals with a countdown text. Applying a StoreButtonModel
 * terminates any running CountdownCommand and starts a new one on this GameObject with that model.
 * OnModelChanged redraws the interactable state, the labels, the visual variant and the remaining
 * time from the model.
 */
using System;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.UI.Commands;
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components
{
    public sealed class StoreButtonController : MGComponentWithModel<StoreButtonModel> 
    {
        #region Inspector Fields
        
        [SerializeField]
        private ExtendedButton _storeSubMenuButton;
        
        [SerializeField]
        private Text[] _storeButtonTexts;
       
        [SerializeField]
        private GameObject _storeButtonNormal;
       
        [SerializeField]
        private GameObject _storeButtonPromotion;
       
        [SerializeField]
        private Text _offerCountdownText;
        #endregion

        #region Private fields
        private CountdownCommand _storeOfferCountdownCommand;
        #endregion

        #region Properties

        public ExtendedButton StoreSubMenuButton
        {
            get { return _storeSubMenuButton; }
        }
        #endregion

        #region Public API
        public event Action StoreButtonClicked;
        #endregion

        #region MGComponentWithModel Implementation

        protected override void OnStart()
        {
            base.OnStart();

            _storeSubMenuButton.PointerClick.AddListener(OnStoreSubMenuSelected);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _storeSubMenuButton.PointerClick.RemoveAllListeners();
        }

        protected override void OnApplyModel(StoreButtonModel model)
        {
            base.OnApplyModel(model);

            // The previous countdown is terminated before a new model takes over, so an old model
            // is not left counting.
            if (null != _storeOfferCountdownCommand)
            {
                _storeOfferCountdownCommand.Terminate(false);
            }

            // A null model leaves no countdown running and changes no visuals.
            if (null == model)
            {
                return;
            }

            _storeOfferCountdownCommand = MonoCommand.ExecuteOn<CountdownCommand>(gameObject, model);
        }

        protected override void OnModelChanged(StoreButtonModel model)
        {
            _storeSubMenuButton.interactable = model.IsInteractable;

            foreach (Text text in _storeButtonTexts)
            {
                text.text = AppConfig.TextsConfig.Config.LobbySceneStrings.StoreButton;
            }

            // IsOfferActive is true only while RemainingTime is above 0, so exactly one of the two
            // variants is visible.
            _storeButtonNormal.SetActive(!model.IsOfferActive);
            _storeButtonPromotion.SetActive(model.IsOfferActive);
            // Remaining seconds become a TimeSpan; 3725 seconds gives 01:02:05, which is then
            // placed into StoreOfferFormat.
            _offerCountdownText.text = string.Format(AppConfig.TextsConfig.Config.LobbySceneStrings.StoreOfferFormat, new TimeSpan(0, 0, model.RemainingTime));
        }

        #endregion
        
        #region Private API

        private void OnStoreSubMenuSelected()
        {
            ActionUtils.SafeInvoke(StoreButtonClicked);
        }
        #endregion
    }
}
