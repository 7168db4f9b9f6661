/*
 * Shows one avatar choice in a table, either a built-in avatar sprite or the active player's own
 * profile picture. The empty state turns the image black.
 */
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using SyroLio.UI.Atlas;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components.AvatarItem
{
	/// <summary>
	///     Avatar item table cell controller
	/// </summary>
	public sealed class AvatarItemCell : TableCellController<AvatarItemCellModel>
	{
        #region Serialized Fields

        [SerializeField]
        private ExtendedImage _picture;

        [SerializeField]
        private FacebookPictureComponent _fbPicture;

		#endregion

        #region Private Methods

        protected override void OnStart()
        {
            base.OnStart();
            ReassignButtonClickHandler();
        }

        protected override void OnCellModelChanged(AvatarItemCellModel cellModel)
        {
            // Url avatars load the active player's picture rather than a value from the model;
            // other types pick the sprite named by kAvatarNameFormat and the type.
            if (cellModel.IsFBAvatar)
                _fbPicture.LoadPicture(AppModel.Instance.ActivePlayerId);
            else
                _picture.SetSprite(string.Format(AppConfig.StringsConfig.kAvatarNameFormat, cellModel.AvatarSubType));

            _fbPicture.enabled = cellModel.IsFBAvatar;
            _picture.Image.enabled = !cellModel.IsFBAvatar;
            // Restores white after OnApplyEmptyCellModel turned the image black.
            _picture.Image.color = Color.white;
        }

        protected override void OnApplyEmptyCellModel()
        {
            _picture.Image.color = Color.black;
            _fbPicture.enabled = false;
        }

        #endregion
    }
}
