/*
 * Shows the stats pop-up for one TournamentRing: a caption, win and participation counts, and a
 * table of ring cells from which the player can equip a ring. Clicking a cell opens a verification
 * pop-up and stores that cell's model in _selectedRing. If that pop-up closes confirmed, the
 * active ring is set on the player profile, the profile is marked changed and sent to the server,
 * and this window closes. The close button and table listener live from OnStart to
 * OnReleaseResources, while the table contents and cell handlers are cleared in OnClosed.
 */
using System.Collections.Generic;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Game;
using PokerKO.UI.Lobby.Components.TournamentRingInfo;
using UnityEngine;
using UnityEngine.UI;
using Selectable = UnityEngine.UI.Selectable;

namespace PokerKO.UI.Lobby.Submenus
{
    public sealed class LobbyProfileTournamentStatsSubMenu : PopUpWindowControllerWithModel<TournamentRing>
    {
        #region Fields

        /// <summary>
        /// Most recently opened confirmation pop-up, kept so OnClosed can detach from it if this
        /// window closes first.
        /// </summary>
        private VerificationWindowController _verificationWindow;

        #endregion


        #region Unity Editor

        [SerializeField]
        private Text _tournamentName;
        [SerializeField]
        private Text _wins;
        [SerializeField]
        private Text _played;

        [SerializeField]
        private ExtendedButton _closeButton;
        [SerializeField]
        private Image _underlineImage;
        [SerializeField]
        private Table _table;

        #endregion


        #region PopUpWindowController Implementation

        /// <summary>
        /// Ring chosen by the last cell click; it is read only when the confirmation pop-up closes
        /// confirmed.
        /// </summary>
        private TournamentRingInfoCellModel _selectedRing;

        protected override void OnStart()
        {
            base.OnStart();

            _closeButton.PointerClick.AddListener(Close);

            _table.CellsBecameVisible += OnCellsBecameVisible;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _closeButton.PointerClick.RemoveAllListeners();

            _table.CellsBecameVisible -= OnCellsBecameVisible;
        }

        protected override void OnPopUpStart(object[] args)
        {
            base.OnPopUpStart(args);

            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
        }

        protected override void OnClosed()
        {
            base.OnClosed();

            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
            // Устанавливаем "чистую" модель для таблицы
            foreach (TableCell item in _table.GetVisibleViewsList())
            {
                item.Clicked -= OnRingClicked;
            }

            // Emptying the table means the next model change starts from a new table model.
            _table.Model = null;
            _table.ReloadTable(null);

            // Stays null until a ring cell has been clicked.
            if (null != _verificationWindow)
            {
                _verificationWindow.Closed -= OnVerificationWindowClosed;
            }
        }

        protected override void OnPopUpWindowModelChanged(TournamentRing model)
        {
            // The caption format receives the tournament type's display name in upper case.
            _tournamentName.text = string.Format(AppConfig.TextsConfig.Config.RingSelectionStrings.Caption, AppConfig.TextsConfig.Config.TournamentTextInfo[model.Type].Name.ToUpper());
            string descriptionFirstPart = UIService.FormColoredString(
                AppConfig.TextsConfig.Config.RingSelectionStrings.Wins,
                AppConfig.ColorsConfig.Cyan);
            string descriptionSecondPart = UIService.FormColoredString(
                AppConfig.TextsConfig.Config.RingSelectionStrings.Played,
                AppConfig.ColorsConfig.Cyan);

            // A count of exactly 1 picks the singular format, and 0, 2 or more pick the multiple
            // one. Each format gets the cyan label as {0} and the count as {1}.
            string vicoriesDesription = model.Victories == 1 ? AppConfig.TextsConfig.Config.RingSelectionStrings.SingleTimeFormat : AppConfig.TextsConfig.Config.RingSelectionStrings.MultipleTimeFormat;
            string participationDesription = model.Participations == 1 ? AppConfig.TextsConfig.Config.RingSelectionStrings.SingleTimeFormat : AppConfig.TextsConfig.Config.RingSelectionStrings.MultipleTimeFormat;

            _wins.text = string.Format(vicoriesDesription, descriptionFirstPart, model.Victories);
            _played.text = string.Format(participationDesription, descriptionSecondPart, model.Participations);
            _underlineImage.color = AppConfig.ColorsConfig.Cyan;


            // The ring table is built from this model inside the ExecuteAfterDelay callback with a
            // 0.5 delay.
            ExecuteAfterDelay(
                0.5f,
                () =>
                {
                    _table.Model =
                        new TableModel(
                            UIService.CreateTournamentRingInfoDataProvider(model),
                            1,
                            typeof(TournamentRingInfoCompositeCell));
                });
        }

        #endregion


        #region Event handlers

        private void OnCellsBecameVisible(IEnumerable<TableCell> obj)
        {
            foreach (TableCell item in obj)
            {
                // Removing before adding keeps one subscription per cell when a cell is reported
                // visible again.
                item.Clicked -= OnRingClicked;
                item.Clicked += OnRingClicked;
            }
        }

        private void OnRingClicked(TableCell obj)
        {
            _verificationWindow = PopUpController.Instance.CreatePopUp<VerificationWindowController>
            (new VerificationWindowParams(
                    AppConfig.TextsConfig.Config.RingSelectionStrings.VerificationWindowCaption,
                    AppConfig.TextsConfig.Config.RingSelectionStrings.VerificationWindowText,
                    AppConfig.TextsConfig.Config.RingSelectionStrings.VerificationWindowOkButton,
                    AppConfig.TextsConfig.Config.RingSelectionStrings.VerificationWindowCancelButton));
            _verificationWindow.Closed += OnVerificationWindowClosed;

            // Cells raising Clicked must be TournamentRingInfoCell or the cast throws.
            _selectedRing = ((TournamentRingInfoCell)obj).CellModel;
        }

        private void OnVerificationWindowClosed(PopUpWindowController obj)
        {
            VerificationWindowController verificationWindow = (VerificationWindowController)obj;
            // Detaches itself, so the closed pop-up keeps no handler pointing back at this window.
            obj.Closed -= OnVerificationWindowClosed;

            // A declined confirmation leaves the active ring unchanged and this window open for
            // another choice.
            if (verificationWindow.Result.IsConfirmed)
            {
                AppModel.Instance.PlayerProfile.SetActiveRing(
                    _selectedRing.Type,
                    _selectedRing.Level);

                AppModel.Instance.PlayerProfile.SetChanged();

                GameService.UpdateRemoteProfile();

                SoundManager.Instance.PlayEffect(SoundEffect.RingEquipped, false);

                Close();
            }
        }

        #endregion
    }
}
