/*
 * Drives one selectable friend row for a challenge, with an avatar or profile picture, an online
 * indicator, a name, a highlight glow and a toggle. The selection lives in the model's IsSelected.
 * OnCellModelChanged and SetSelected copy it to the toggle with the toggle listener detached, so
 * only user clicks reach OnToggleClickedHandler. That handler plays a tap sound, stores the new
 * value and raises ToggleClicked with the model.
 */
using System;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Game.Components;

using SyroLio.Core;
using SyroLio.UI.Atlas;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components.ChallengeableFriendItem
{
	/// <summary>
	///     Facebook friend table cell controller
	/// </summary>
	public sealed class ChallengeableFriendItemCell : TableCellController<ChallengeableFriendItemCellModel>
	{
        #region Events

        /// <summary>
        /// Passes the bound model and the new toggle value after IsSelected has been updated.
        /// </summary>
        public event Action<ChallengeableFriendItemCellModel, bool> ToggleClicked;

        #endregion

        #region Serialized Fields

        [SerializeField]
        private FacebookPictureComponent _fbProfilePicture;

        [SerializeField]
        private ExtendedImage _avatar;

        [SerializeField]
        private Image _profileGlow;

        [SerializeField]
        private GameObject _onlineIndicator;

        [SerializeField]
        private ExtendedText _name;

        [SerializeField]
        Toggle _toggle;

		#endregion

		public ChallengeableFriendItemCell() { }

        #region Private Methods

        protected override void OnStart()
        {
            base.OnStart();
            // The one registration made at start; SetSelected re-adds the listener only once
            // IsStarted is true.
            _toggle.onValueChanged.AddListener(OnToggleClickedHandler);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _toggle.onValueChanged.RemoveListener(OnToggleClickedHandler);
        }

        protected override void OnCellModelChanged(ChallengeableFriendItemCellModel cellModel)
        {
            _toggle.gameObject.SetActive(true);
            _avatar.SetSprite(string.Format(AppConfig.StringsConfig.kAvatarNameFormat, cellModel.User.Avatar.Type));
            _profileGlow.enabled = cellModel.IsSelected;
            _onlineIndicator.SetActive(cellModel.User.IsOnline);
            _name.SetText(cellModel.User.UserName);
            bool isFbAvatar = cellModel.User.Avatar.Type == AvatarType.Url;
            // Url avatars use the picture component. With no stored PictureUrl it loads by user
            // Id; otherwise it loads the URL at a kProfilePictureSize square.
            if (isFbAvatar)
            {
                if (string.IsNullOrEmpty(cellModel.User.Avatar.PictureUrl))
                {
                    _fbProfilePicture.LoadPicture(cellModel.User.Id);
                }
                else
                {
                    _fbProfilePicture.LoadPicture(cellModel.User.Avatar.PictureUrl, AppConfig.FacebookConfig.kProfilePictureSize, AppConfig.FacebookConfig.kProfilePictureSize);
                }
            }
            else
            {
                _avatar.SetSprite(string.Format(AppConfig.StringsConfig.kAvatarNameFormat, cellModel.User.Avatar.Type));
            }

            // Exactly one of the picture component and the sprite image is shown.
            _fbProfilePicture.enabled = isFbAvatar;
            _avatar.Image.enabled = !isFbAvatar;

            // Setting isOn raises onValueChanged when the value changes, so detaching the handler
            // keeps rebinding from playing a sound or raising ToggleClicked.
            _toggle.onValueChanged.RemoveListener(OnToggleClickedHandler);
            _toggle.isOn = cellModel.IsSelected;
            _toggle.onValueChanged.AddListener(OnToggleClickedHandler);
        }

        protected override void OnApplyEmptyCellModel()
        {
            _toggle.gameObject.SetActive(false);
            _onlineIndicator.SetActive(false);
            _name.SetText(string.Empty);
            _profileGlow.enabled = false;
            // The picture returns to its default and the sprite to the Femme avatar, so nothing of
            // the previous friend stays visible.
            _fbProfilePicture.LoadDefaultPicture();
            _fbProfilePicture.enabled = false;
            _avatar.SetSprite(string.Format(AppConfig.StringsConfig.kAvatarNameFormat, AvatarType.Femme));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the selection without raising ToggleClicked or playing a sound; a CellModel must
        /// already be bound.
        /// </summary>
        public void SetSelected(bool isSelected)
        {
            CellModel.IsSelected = isSelected;
            _toggle.onValueChanged.RemoveListener(OnToggleClickedHandler);
            _toggle.isOn = isSelected;
            // Before OnStart runs, the listener is not registered yet and OnStart will add it, so
            // adding it here as well would register it twice.
            if (IsStarted)
            {
                _toggle.onValueChanged.AddListener(OnToggleClickedHandler);
            }
            _profileGlow.enabled = CellModel.IsSelected;
        }

        #endregion

        private void OnToggleClickedHandler(bool arg0)
        {
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            // The selection is stored in the model before listeners are told about it.
            SetSelected(arg0);
            ToggleClicked.SafeInvoke(CellModel, arg0);
        }
    }
}
