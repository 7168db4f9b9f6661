/*
 * Extends ProfileController with an avatar glow and an optional ring glow, which are tinted
 * together and shown or hidden together.
 */
using SyroLio.Core;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Lobby.Submenus.States;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace PokerKO.UI.Lobby.Submenus.TournamentSubMenu
{


    public sealed class ColoredProfileController : ProfileController
    {
        #region Unity Editor

        [SerializeField]
        private Image _ringGlow;
        [SerializeField]
        private Image _avatarGlow;
        public Image AvatarGlow
        {
            get { return _avatarGlow; }
        }

        #endregion

        public void SetGlowColor(Color color)
        {
            _avatarGlow.color = color;
            // The ring glow may be unassigned, so it is null-checked; the avatar glow is required.
            if (null != _ringGlow) _ringGlow.color = color;
        }

        public void SetActiveGlow(bool isActive)
        {
            _avatarGlow.enabled = isActive;
            if (null != _ringGlow) _ringGlow.enabled = isActive;
        }

    }
}
