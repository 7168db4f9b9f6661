/*
 * Drives the lobby profile pop-up for a PlayerProfile model. It shows the name, experience
 * progress, highest hand and a table of tournament stats, and opens the avatar, inbox and
 * per-tournament stats windows as sub-overlays on its own canvas. Listeners wired in OnStart are
 * removed in OnReleaseResources. Per-opening state (inbox counter model, table model, cell click
 * handlers, highest hand) is set in OnPopUpStart and cleared in OnClosed. Renaming takes two
 * steps: the change-name button enables the input field, and finishing the edit disables it again.
 */
using System;
using System.Collections.Generic;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Game;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Lobby.Components;
using PokerKO.UI.Lobby.Components.TournamentRingInfo;
using PokerKO.UI.Lobby.Components.TournamentStatsInfo;
using UnityEngine;
using UnityEngine.UI;
using Selectable = UnityEngine.UI.Selectable;

namespace PokerKO.UI.Lobby.Submenus
{
    public sealed class LobbyProfileSubMenu : PopUpWindowControllerWithModel<PlayerProfile>
    {
        #region Constants

        /// <summary>
        /// Wraps the formatted slider maximum, so the requirement label reads as that number
        /// followed by " XP".
        /// </summary>
        private const string kExperienceRequirementTextFormat = "{0} XP";

        #endregion


        #region Fields

        // Child controllers
        [SerializeField]
        private ProfileController _profileController;
        [SerializeField]
        private ExtendedPlayerStatsController _statsController;

        // Object references
        [SerializeField]
        private InputField _nameInputField;
        [SerializeField]
        private ExtendedButton _changeNameButton;
        [SerializeField]
        private ExtendedButton _avatarSelectionButton;
        [SerializeField]
        private TextedButton _inboxSubmenu;

        // Experience
        [SerializeField]
        private Slider _experienceSlider;

        // Text references
        [SerializeField]
        private Text _caption;
        [SerializeField]
        private Text _currentExperienceText;
        [SerializeField]
        private Text _experienceRequirementText;

        // Button references
        [SerializeField]
        private ExtendedButton _closeButton;

        // Inbox counter
        [SerializeField]
        private InboxCounterController _inboxCounter;

        // Highest hand
        [SerializeField]
        private HandRankController _highestHand;

        // Tournament stats table
        [SerializeField]
        private Table _table;
        #endregion


        #region PopUpWindowController Implementation

        /// <summary>
        /// Wires each listener once; every listener added here is removed again in
        /// OnReleaseResources.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            // Change name
            _changeNameButton.PointerClick.AddListener(OnChangeNameClicked);
            _nameInputField.onEndEdit.AddListener(OnChangeNameEditFinished);

            // Inbox submenu
            _inboxSubmenu.Button.PointerClick.AddListener(OnInboxSubmenuSelected);
            _inboxSubmenu.Text.text = AppConfig.TextsConfig.Config.ProfileStrings.Inbox;

            // Configure buttons
            _caption.text = AppConfig.TextsConfig.Config.ProfileStrings.Caption;

            _closeButton.PointerClick.AddListener(Close);
            _avatarSelectionButton.PointerClick.AddListener(OnChangeAvatarClicked);

            _nameInputField.characterLimit = AppConfig.GameConfig.kNameCharacterLimit;

            // Table cells get their click handler only when the table reports them visible, in
            // OnCellsBecameVisible.
            _table.CellsBecameVisible += OnCellsBecameVisible;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _changeNameButton.PointerClick.RemoveAllListeners();
            _nameInputField.onEndEdit.RemoveAllListeners();

            _inboxSubmenu.Button.PointerClick.RemoveAllListeners();

            _closeButton.PointerClick.RemoveAllListeners();
            _avatarSelectionButton.PointerClick.RemoveAllListeners();

            _table.CellsBecameVisible -= OnCellsBecameVisible;

            _experienceSlider.minValue = 0.0f;
        }

        protected override void OnPopUpStart(object[] args)
        {
            base.OnPopUpStart(args);

            _nameInputField.enabled = false;

            _inboxCounter.Model = AppModel.Instance.InboxCounter;

            // The stats table model is built inside the callback given to ExecuteAfterDelay with a
            // 0.5 delay, using a new data provider on each opening.
            ExecuteAfterDelay(
                0.5f,
                () =>
                {
                    _table.Model =
                        new TableModel(
                            UIService.CreateTournamentStatsDataProvider(),
                            1,
                            typeof(TournamentStatsCompositeCell));
                });

            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
        }

        protected override void OnClosed()
        {
            base.OnClosed();

            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);

            // Only cells reported visible were given the click handler, so these are the ones
            // detached before the model is dropped.
            foreach (TableCell item in _table.GetVisibleViewsList())
            {
                item.Clicked -= OnTournamentStatsClicked;
            }

            _table.Model = null;
            _table.ReloadTable(null);

            _inboxCounter.Model = null;

            // ShowHighestHandRank sets the rank only for players who have played, so resetting
            // here keeps a previous rank from showing on a later opening.
            _highestHand.Reset();
        }

        protected override void OnPopUpWindowModelApplied(PlayerProfile model)
        {
            base.OnPopUpWindowModelApplied(model);

            if (null == model)
            {
                return;
            }

            ShowHighestHandRank(model);

            _profileController.Model = model;

            _statsController.Model = model;
        }

        protected override void OnPopUpWindowModelChanged(PlayerProfile model)
        {
            _nameInputField.text = model.UserName;

            // At the maximum level the bar's maximum is the current experience, so the bar shows
            // full. Below it, the maximum is the requirement stored at index Level. Example: at
            // max level with 5000 XP, maxValue and value are both 5000; at level 3 the maximum is
            // ExperiencePointsForLevel[3]. Level must be a valid index into that array whenever it
            // is below MaxLevel.
            _experienceSlider.maxValue = model.Stats.Level == AppConfig.ExperienceConfig.Config.MaxLevel ?
                                         model.CurrentExperienceAmount :
                                         AppConfig.ExperienceConfig.Config.ExperiencePointsForLevel[model.Stats.Level];
            _experienceSlider.value = model.CurrentExperienceAmount;

            _currentExperienceText.text = UIService.FormatNumberByThousandsWithDecimalPlace(model.CurrentExperienceAmount);
            _experienceRequirementText.text = string.Format(kExperienceRequirementTextFormat, UIService.FormatNumberByThousandsWithDecimalPlace(_experienceSlider.maxValue));
        }

        #endregion

        private void ShowHighestHandRank(PlayerProfile model)
        {
            // A player with no victories and no losses has no highest hand, so the control is left
            // as OnClosed reset it.
            bool isShowHand = model.Stats.Victories > 0 || model.Stats.Losses > 0;

            if (isShowHand)
            {
                _highestHand.SetRank(model.ExtendedStats.HighestHand);
            }
        }
        #region UI Listeners

        private void OnChangeNameClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            _changeNameButton.interactable = false;
            // The button stays non-interactable until OnChangeNameEditFinished re-enables it.
            // Selecting the field lets the player type at once.
            _nameInputField.enabled = true;

            _nameInputField.Select();
        }

        private void OnChangeNameEditFinished(string arg0)
        {
            // All spaces are stripped, so "Ann Lee" becomes "AnnLee" and an all-space entry
            // becomes empty.
            string newName = arg0.Replace(" ", string.Empty);

            _changeNameButton.interactable = true;
            _nameInputField.enabled = false;

            // An empty result keeps the old name. Otherwise the model is renamed and the profile
            // is sent to the server.
            if (newName != string.Empty)
            {
                PopUpWindowModel.SetNewName(newName);
                GameService.UpdateRemoteProfile();

                _nameInputField.text = PopUpWindowModel.UserName;
            }

            // The field is reset from the model in every case, which shows the stored name without
            // spaces and discards rejected input.
            _nameInputField.text = PopUpWindowModel.UserName;
        }

        private void OnCellsBecameVisible(IEnumerable<TableCell> obj)
        {
            foreach (TableCell item in obj)
            {
                // Removing before adding keeps exactly one subscription when the same cell is
                // reported visible again.
                item.Clicked -= OnTournamentStatsClicked;
                item.Clicked += OnTournamentStatsClicked;
            }
        }

        private void OnChangeAvatarClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            PopUpController.Instance.CreateSubOverlayWindow<LobbyProfileAvatarSelectionSubMenu>(
                ThisCanvas);
        }

        private void OnTournamentStatsClicked(TableCell obj)
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            // The clicked cell must be a TournamentStatsCell or the cast throws; its stats become
            // the model of the opened window.
            PopUpController.Instance.CreateSubOverlayWindowWithModel<LobbyProfileTournamentStatsSubMenu>(
                ((TournamentStatsCell)obj).CellModel.Stats,
                ThisCanvas);
        }

        private void OnInboxSubmenuSelected()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            PopUpController.Instance.CreateSubOverlayWindowWithModel<LobbyInboxSubMenu>(
                GameFactory.CreateLobbyInboxSubMenuModel(),
                ThisCanvas);
        }

        #endregion
    }
}
