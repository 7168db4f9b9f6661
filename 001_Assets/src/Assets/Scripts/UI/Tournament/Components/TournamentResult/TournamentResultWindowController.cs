/*
 * Drives the popup shown when a tournament ends. Applying a model plays sounds and reports
 * analytics. A model change requests the opponents' profiles for the knockout table, merges the
 * result's profile and chip reward into the player data, and picks the victory or loss panel. It
 * then fills the buy-in, best hand, caption, icon, prize and replay visibility, and passes the
 * model to both panels. The buttons appear at once, or after a delay when the ring was upgraded.
 * They then punch-scale, and a level-up window opens if any level-ups are pending. Both Lobby and
 * Replay tell the active panel it is closing before they switch scene or rejoin.
 */
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.GetPersonProfiles;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Lobby;
using PokerKO.UI.Tournament.Components.TournamentResult;
using PokerKO.UI.Components.TournamentIcons;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Tournament.Components.TournamentResult
{
    public sealed class TournamentResultWindowController : PopUpWindowControllerWithModel<TournamentResultWindowModel>
    {
        /// <summary>
        /// Seconds to wait before showing the buttons when the ring was upgraded.
        /// </summary>
        private const float kBoxAnimatonDuration = 2f;
        private const float kScalingDuration = 0.2f;
        /// <summary>
        /// Punch size as a fraction of scale: the buttons pulse by 0.1 over 0.2 seconds, with no
        /// vibrato and no elasticity.
        /// </summary>
        private const float kButtonsScalingFactor = 0.1f;

        [SerializeField] private TextedButton _lobbyButton;
        [SerializeField] private TextedButton _replayButton;
        [SerializeField] private TournamentVictoryResultPanel _victoryPanel;
        [SerializeField] private TournamentLossResultPanel _lossPanel;
        [SerializeField] private Text _buyIn;
        [SerializeField] private Text _knockoutOpponentCaption;
        [SerializeField] private Text _resultText;
        [SerializeField] private HandRankController _userHighHand;
        [SerializeField] private Transform _tournamentImageParent;
        [SerializeField] private PokerKO.UI.Components.Table.Table _table;
        [SerializeField] private GameObject _replayGameObject;
        [SerializeField] private GameObject _buttonsGameObject;
        [SerializeField] private Text _tournamentPrizeCaption;
        [SerializeField] private Text _tournamentPrizeText;

        /// <summary>
        /// Set only in OnPopUpWindowModelChanged. Both button handlers call its OnClosed, so they
        /// rely on a model having been set first.
        /// </summary>
        private TournamentResultPanel _activeResultPanel;

        protected override void OnStart()
        {
            base.OnStart();
            
            _lobbyButton.Button.PointerClick.AddListener(OnLobbyClicked);
            _replayButton.Button.PointerClick.AddListener(OnReplayClicked);
        }

        protected override void OnPopUpStart(object[] args)
        {
            base.OnPopUpStart(args);
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            // RemoveAllListeners also drops any other listeners attached to these buttons.
            _lobbyButton.Button.PointerClick.RemoveAllListeners();
            _replayButton.Button.PointerClick.RemoveAllListeners();
        }

        protected override void OnPopUpWindowModelApplied(TournamentResultWindowModel model)
        {
            base.OnPopUpWindowModelApplied(model);

            // With a null model, logging, the win sound and analytics are all skipped.
            if (null == model)
            {
                return;
            }

            Debug.Log(string.Format("TournamentResultWindowController.OnPopUpWindowModelApplied Appmodel.Profile == model.Profile is {0}, model = {1}", AppModel.Instance.PlayerProfile == model.PlayerProfile, JSonSerializer.Serialize(model, true)));

            if (model.IsVictory)
            {
                MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.TournamentWon, false);
            }

            // Reported for every applied model, win or loss.
            AmazonAnalyticsController.Instance.TournamentFinished(model);
            FirebaseAnalyticsController.Instance.TournamentFinished(model);
        }

        protected override void OnPopUpWindowModelChanged(TournamentResultWindowModel model)
        {
            // Only sends the profile request; the table is filled in OnKnockoutUsersLoaded.
            LoadKnockoutUsers(model);
            // Data is merged only when the result carries a profile. The chip reward goes into
            // PendingChips, not into the chip count.
            if (null != model.TournamentResultMessage.Profile)
            {
                model.PlayerProfile.UpdateTournamentStats(model.TournamentResultMessage.Profile);
                model.PlayerProfile.UpdateProfile(model.TournamentResultMessage.Person);
                AppModel.Instance.PendingChips += model.TournamentResultMessage.ChipReward;
                AppModel.Instance.SetChanged();
                model.PlayerProfile.SetChanged();
            }
            
            // The cast gives the conditional a common type for the two panel types.
            _activeResultPanel = model.IsVictory ? (TournamentResultPanel)_victoryPanel : _lossPanel;
            TournamentInfo tournamentInfo = AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[model.GameType];
            int buyIn = tournamentInfo.BuyIn;
            _buyIn.text = string.Format(AppConfig.TextsConfig.Config.TournamentResultStrings.BuyIn, buyIn);
            _knockoutOpponentCaption.text = AppConfig.TextsConfig.Config.TournamentResultStrings.KnockoutOpponents;

            // Null when no best hand is recorded for the player, and the hand display is then
            // hidden.
            HandRank highestUserHand = model.TournamentResultMessage.Tournament.GetBestHand(model.PlayerProfile.Id);
            if (null != highestUserHand)
            {
                _userHighHand.gameObject.SetActive(true);
                _userHighHand.SetRank(highestUserHand);
            }
            else
            {
                _userHighHand.gameObject.SetActive(false);
            }

            string resulrtText = model.IsVictory ? AppConfig.TextsConfig.Config.TournamentResultStrings.WinCaption : AppConfig.TextsConfig.Config.TournamentResultStrings.LossCaption;
            _resultText.text = string.Format(resulrtText, AppConfig.TextsConfig.Config.TournamentTextInfo[model.GameType].Name.ToUpper());

            // Uses the refreshed chip count. For example, 900 chips against a 1000 buy-in hides
            // replay. The replay button below uses the same test.
            _replayGameObject.SetActive(model.PlayerProfile.Stats.Chips >= buyIn);

            // The icon is created from the prefab type mapped to this tournament type. Animate is
            // called before parenting, and the icon is then placed at the parent's origin at unit
            // scale.
            TournamentIconController icon = (TournamentIconController)PrefabFactory.CreateInstance(AppConfig.TournamentConfig.IconControllerTypeByTournamentType[model.GameType]);
            icon.Animate(ThisCanvas);
            icon.transform.SetParent(_tournamentImageParent, false);
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = Vector3.one;

            _replayButton.Text.text = AppConfig.TextsConfig.Config.TournamentResultStrings.PlayAgainButtonText;
            _replayButton.gameObject.SetActive(model.PlayerProfile.Stats.Chips >= tournamentInfo.BuyIn);
            _lobbyButton.Text.text = AppConfig.TextsConfig.Config.TournamentResultStrings.LobbyButtonText;

            string tournamentPrizeText = string.Format(AppConfig.StringsConfig.kTournamentPrizeFormat, UIService.FormatNumberByThousands(tournamentInfo.Prize));
            _tournamentPrizeText.text = tournamentPrizeText;
            // The caption format receives the caption text, the prize text's font size and the
            // formatted prize, in that order.
            _tournamentPrizeCaption.text =string.Format(
                                        AppConfig.StringsConfig.kTournamentPrizeCaptionFormat,
                                        AppConfig.TextsConfig.Config.TournamentResultStrings.TournamentFirstPrize,
                                        _tournamentPrizeText.fontSize,
                                        tournamentPrizeText);

            // Both panels get the model; the loss panel hides itself on a victory.
            _lossPanel.Model = model;
            _victoryPanel.Model = model;

            // When the ring was upgraded, the buttons wait kBoxAnimatonDuration seconds; otherwise
            // they show at once.
            if (model.RingWasUpgraded)
            {
                ExecuteAfterDelay(kBoxAnimatonDuration, ShowButtons);
            }
            else
            {
                ShowButtons();
            }
        }

        /// <summary>
        /// On Android, Back acts the same as the lobby button.
        /// </summary>
        protected override void OnAndroidBackButtonDown()
        {
            OnLobbyClicked();
        }

        private void LoadKnockoutUsers(TournamentResultWindowModel model)
        {
            // The opponent requests follow this array's order, and the response handler pairs
            // profiles with matches by index.
            Match[] matches = model.TournamentResultMessage.Tournament.GetMatches(model.PlayerProfile.Id).ToArray();
            string[] profilesToLoad = matches.Select(m => m.GetOpponent(model.PlayerProfile.Id)).ToArray();

            // The lambda captures matches so the handler can pair each profile with its match.
            // OnCommandFault ignores failures, which leaves the table unchanged.
            MonoSingleton<PokerApp>.Instance.GetMultipleProfiles(profilesToLoad).AddResponder(new Responder<PokerRemoteCommand>(c => OnKnockoutUsersLoaded(matches, c), OnCommandFault));
        }

        private void OnCommandFault(PokerRemoteCommand obj)
        {
        }

        private void OnKnockoutUsersLoaded(Match[] matches, PokerRemoteCommand command)
        {
            GetPersonProfilesResponseMessage responseMessage = command.ResponseMessage as GetPersonProfilesResponseMessage;
 
            var knockoutUsers = new System.Collections.Generic.List<TournamentKnockoutUser>();
            // Loops over the returned profiles and expects them in the same order as matches, with
            // no more profiles than matches.
            for (int i = 0; i < responseMessage.Profiles.Length; i++)
            {
                Match match = matches[i];
                // The score slots depend on which side the player is on. If the player is Player1
                // in a 3–1 match, userScore is 3 and opponentScore is 1; if the player is Player2,
                // the two are swapped.
                int userScore = match.Player1 == PopUpWindowModel.PlayerProfile.Id ? match.Player1Score : match.Player2Score;
                int opponentScore = match.Player1 == PopUpWindowModel.PlayerProfile.Id ? match.Player2Score : match.Player1Score;
                var knockoutUser = new TournamentKnockoutUser(userScore, opponentScore);
                knockoutUser.UpdateProfile(responseMessage.Profiles[i]);
                knockoutUsers.Add(knockoutUser);
            }
            // Replaces the table's model with rows built from the loaded opponents.
            _table.Model = new TableModel(UIService.CreateKnockoutOpponentItemsDataProvider(knockoutUsers), 1, typeof(KnockoutOpponentItem.KnockoutOpponentItemCompositeCell));
        }

        private void ShowButtons()
        {
            // The buttons may be shown after a delay; if the model has been cleared by then, they
            // stay hidden.
            if (null == PopUpWindowModel)
            {
                return;
            }

            _buttonsGameObject.SetActive(true);
            // The level-up check runs only after the punch animation completes.
            _buttonsGameObject.transform.DOPunchScale(Vector3.one * kButtonsScalingFactor, kScalingDuration, 0, 0f).Play().OnComplete(ShowLevelupWindow);
        }

        private void ShowLevelupWindow()
        {
            // PendingLevelUps is filled by TournamentController when a join succeeds; the window
            // opens only if that queue is not empty.
            if (AppModel.Instance.PendingLevelUps.Count > 0)
            {
                PopUpController.Instance.CreateLevelUpWindow();
            }
        }
        
        private void OnLobbyClicked()
        {
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            _activeResultPanel.OnClosed();
            UIManager.Load(typeof(LobbySceneController));
        }

        private void OnReplayClicked()
        {
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            _activeResultPanel.OnClosed();
            TournamentController.Instance.JoinTournament(PopUpWindowModel.GameType);
        }
    }
}
