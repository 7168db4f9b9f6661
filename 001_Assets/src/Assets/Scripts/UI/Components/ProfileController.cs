/*
 * Shows a user's avatar, either a picture loaded by FacebookPictureComponent or a named sprite,
 * along with an optional tournament ring image. A missing model at start or on apply switches to a
 * default avatar with the ring hidden. Model changes choose between the two picture components and
 * toggle them so only one is visible.
 */
namespace PokerKO.UI.Components
{
    using SyroLio.UI;
    using SyroLio.UI.Atlas;
    using PokerKO.Domain;
    using UnityEngine;
    using UnityEngine.UI;

    public class ProfileController : MGComponentWithModel<AdvancedUser>
    {
        [SerializeField]
        private ExtendedImage _userPicture;
        [SerializeField]
        private FacebookPictureComponent _userFBPicture;
        [SerializeField]
        private GameObject _userRing;
        [SerializeField]
        private ExtendedImage _userRingPicture;

        protected override void OnStart()
        {
            base.OnStart();

            if (Model == null)
            {
                this.SetEmptyProfile();
            }
        }

        protected override void OnApplyModel(AdvancedUser model)
        {
            base.OnApplyModel(model);

            if (model == null)
            {
                this.SetEmptyProfile();
            }
        }

        protected override void OnModelChanged(AdvancedUser model)
        {
            // Url avatars use the remote picture; when no URL is stored, the picture is loaded by
            // the user's Id instead.
            var isFacebook = (model.Avatar.Type == AvatarType.Url);
            if (isFacebook)
            {
                if (string.IsNullOrEmpty(model.Avatar.PictureUrl))
                {
                    _userFBPicture.LoadPicture(model.Id);
                }
                else
                {
                    _userFBPicture.LoadPicture(model.Avatar.PictureUrl, AppConfig.FacebookConfig.kProfilePictureSize, AppConfig.FacebookConfig.kProfilePictureSize);
                }
            }
            else
            {
                // Other avatar types build a sprite name from the type through a format string.
                _userPicture.SetSprite(string.Format(AppConfig.StringsConfig.kAvatarNameFormat, model.Avatar.Type));
            }

            _userFBPicture.enabled = isFacebook;
            _userPicture.Image.enabled = !isFacebook;

            // The ring is optional on this component; without it, the method ends after setting
            // the avatar.
            if (null == _userRing)
            {
                return;
            }

            // The ring is shown only for tournament ring types, and its image name combines ring
            // type and level.
            _userRing.SetActive(model.Ring.ActiveRingType.IsTournament());
            if (_userRing.activeSelf)
            {
                var ringName = string.Format(AppConfig.StringsConfig.kRingImageNameFormat, model.Ring.ActiveRingType, model.Ring.ActiveRingLevel);
                _userRingPicture.Image.sprite = Resources.Load<Sprite>(ringName);
            }
        }

        public void DarkenProfileColor()
        {
            this._userPicture.Image.color = AppConfig.ColorsConfig.kLoserHandColor;
            this._userFBPicture.Image.color = AppConfig.ColorsConfig.kLoserHandColor;
        }

        private void SetEmptyProfile()
        {
            // Falls back to the Asian avatar sprite and keeps the picture component off.
            _userPicture.SetSprite(string.Format(AppConfig.StringsConfig.kAvatarNameFormat, AvatarType.Asian));
            _userFBPicture.LoadDefaultPicture();
            _userFBPicture.enabled = false;
            if (null != _userRing)
            {
                _userRing.SetActive(false);
            }
        }
    }
}
