/*
 * Shows a player's name, profile and stats, with a stats panel that opens while the stats button
 * is pressed. Applying a model passes it on to the profile and stats child controllers, and a
 * model change refreshes the name text. On press, the panel opens and the press listener is
 * removed so the panel cannot reopen. After the button is released, the next left mouse press
 * anywhere, checked each frame in OnUpdate, closes the panel and reattaches the press listener.
 */
using SyroLio.Core;
using SyroLio.Net.Facebook.Commands;
using SyroLio.Net.Facebook;
using SyroLio.UI;
using UnityEngine;
using PokerKO.Domain;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Components;
using UnityEngine.UI;
using PokerKO.Net;

namespace PokerKO.UI.Game.Components
{
    public sealed class PlayerProfilePanelController : MGComponentWithModel<ExtendedUser>
    {
        #region Serialized variables
        [SerializeField]
        private GameObject _statsPanel;
        [SerializeField]
        private ExtendedButton _statsButton;
        [SerializeField]
        private ProfileController _profileController;
        [SerializeField]
        private PlayerStatsController _statsController;
        [SerializeField]
        private AvatarTimerController _avatarTimerController;
        [SerializeField]
        private Text _name;
        #endregion

        #region Private variables
        /// <summary>
        /// Set to true by the pointer-up event, so the press that opened the panel cannot also
        /// close it.
        /// </summary>
        private bool _statsButtonPointerReleased = false;
        #endregion

        public AvatarTimerController AvatarTimerController { get { return _avatarTimerController; } }
        public ExtendedButton StatsButton { get { return _statsButton; } }

        #region MGComponent implementation
        protected override void OnStart()
        {
            base.OnStart();
            _statsPanel.SetActive(false);
            _statsButton.PointerDown.AddListener(OnStatsPointerDown);
            _statsButton.PointerUp.AddListener(OnStatsPointerUp);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // GetMouseButtonDown can be true in the same frame as the button's pointer-down, and
            // requiring a prior release stops the panel from closing at once.
            if (_statsPanel.activeSelf && Input.GetMouseButtonDown(0) && _statsButtonPointerReleased)
            {
                // Reattaches the listener that OnStatsPointerDown removed, so the next press can
                // open the panel again.
                _statsButton.PointerDown.AddListener(OnStatsPointerDown);
                _statsPanel.SetActive(false);
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _statsButton.PointerDown.RemoveAllListeners();
            _statsButton.PointerUp.RemoveAllListeners();
        }
        #endregion
        protected override void OnApplyModel(ExtendedUser model)
        {
            base.OnApplyModel(model);
            // The same ExtendedUser instance goes to both child controllers, while the name label
            // is set in OnModelChanged.
            _profileController.Model = model;
            _statsController.Model = model;
        }

        protected override void OnModelChanged(ExtendedUser model)
        {
            _name.text = model.UserName;
        }

        private void OnStatsPointerDown()
        {
            _statsButtonPointerReleased = false;
            // RemoveAllListeners also drops any press listeners added outside this class until
            // OnUpdate adds OnStatsPointerDown back.
            _statsButton.PointerDown.RemoveAllListeners();
            _statsPanel.SetActive(true);
        }

        private void OnStatsPointerUp()
        {
            _statsButtonPointerReleased = true;
        }
    }
}
