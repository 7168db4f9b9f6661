/*
 * Shows the end-of-tournament screen inside the tournament scene. On start it reads the result
 * message cached by TournamentController and returns to the lobby if none is cached. Otherwise it
 * draws the bracket, applies the level gain carried in the result, and swaps the back button for a
 * results button. While the state is active, PokerApp update events redraw the bracket, and each
 * redraw with a finished final requests the winner's profile to fill the avatar. Pressing results
 * or the Android back button quits the tournament and opens the result window; OnReleaseResources
 * undoes the subscriptions made in OnStart.
 */
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Commands;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.GetPersonProfile;
using PokerKO.Net.Messages.Tournaments;
using PokerKO.UI.Components;
using PokerKO.UI.Lobby;
using PokerKO.UI.Tournament.Components;
using PokerKO.UI.Tournament.Components.TournamentResult;
using UnityEngine;

namespace PokerKO.UI.Tournament.States
{
    public sealed class TournamentResultState : TournamentState
    {
        private TournamentResultMessage _tournamentResultMessage;

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            // The back handler is registered before the null check, so it is registered on the
            // early-return path too; OnReleaseResources removes it either way.
            MonoSingleton<AndroidBackButtonController>.Instance.AddHandler(OnResultButtonClicked);

            _tournamentResultMessage = MonoSingleton<TournamentController>.Instance.TournamentResultMessage;
            if (_tournamentResultMessage == null)
            {
                Debug.Log(string.Format("OnStart in TournamentResultState called OperationCode.Quit"));
                MonoSingleton<TournamentController>.Instance.QuitTournament();
                UIManager.Load(typeof(LobbySceneController));
                return;
            }

            // A cached update message, when present, takes precedence over the bracket embedded in
            // the result message.
            if (MonoSingleton<TournamentController>.Instance.TournamentUpdateMessage != null)
            {
                UpdateTournamentTree(MonoSingleton<TournamentController>.Instance.TournamentUpdateMessage.Tournament);
            }
            else
            {
                UpdateTournamentTree(_tournamentResultMessage.Tournament);
            }

            MonoSingleton<PokerApp>.Instance.TournamentUpdated += OnTournamentTreeUpdated;

            // Runs only after the null check above, since it reads the Person carried by the
            // result message.
            ApplyExperienceReward();

            Controller.View.BackButton.gameObject.SetActive(false);
            Controller.View.ResultsButton.gameObject.SetActive(true);
            Controller.View.ResultsButton.PointerClick.AddListener(OnResultButtonClicked);

            // Both avatar components are disabled until the profile arrives, so neither shows an
            // earlier picture. UpdateTournamentTree above sends the same kind of request when the
            // tree it drew has a finished final.
            if (_tournamentResultMessage.Tournament.Final.IsFinished)
            {
                Controller.View.WinnerFacebookAvatar.enabled = false;
                Controller.View.WinnerAvatarImage.Image.enabled = false;
                Controller.View.WinnerAvatarGameobject.SetActive(true);

                MonoSingleton<PokerApp>.Instance.GetProfile(_tournamentResultMessage.Tournament.Final.Winner)
                    .AddResponder(new Responder<PokerRemoteCommand>(OnWinnerLoaded));
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            MonoSingleton<PokerApp>.Instance.TournamentUpdated -= OnTournamentTreeUpdated;
            Controller.View.ResultsButton.PointerClick.RemoveAllListeners();

            MonoSingleton<PopUpController>.Instance.UnloadPopUps();

            MonoSingleton<AndroidBackButtonController>.Instance.RemoveHandler(OnResultButtonClicked);
        }

        /// <summary>
        /// Builds a BasicUser from the returned Person. For AvatarType.Url it loads the picture by
        /// user Id when PictureUrl is empty, and otherwise from the URL at kProfilePictureSize on
        /// both sides. Any other type names a bundled sprite through kAvatarNameFormat. Exactly one
        /// of the two components is left enabled.
        /// </summary>
        private void OnWinnerLoaded(PokerRemoteCommand command)
        {
            var winner = new BasicUser();
            winner.UpdateProfile(((GetPersonProfileResponseMessage)command.ResponseMessage).Person);

            var isUsingFacebook = winner.Avatar.Type == AvatarType.Url;
            if (isUsingFacebook)
            {
                if (string.IsNullOrEmpty(winner.Avatar.PictureUrl))
                {
                    Controller.View.WinnerFacebookAvatar.LoadPicture(winner.Id);
                }
                else
                {
                    Controller.View.WinnerFacebookAvatar.LoadPicture(winner.Avatar.PictureUrl,
                        AppConfig.FacebookConfig.kProfilePictureSize, AppConfig.FacebookConfig.kProfilePictureSize);
                }
            }
            else
            {
                Controller.View.WinnerAvatarImage.SetSprite(string.Format(AppConfig.StringsConfig.kAvatarNameFormat,
                    winner.Avatar.Type));
            }

            Controller.View.WinnerFacebookAvatar.enabled = isUsingFacebook;
            Controller.View.WinnerAvatarImage.Image.enabled = !isUsingFacebook;
        }

        private void OnTournamentTreeUpdated(TournamentUpdateMessage obj)
        {
            UpdateTournamentTree(obj.Tournament);
        }

        /// <summary>
        /// Shared by OnStart and the TournamentUpdated handler; each redraw with a finished final
        /// shows the winner container and asks for the winner's profile again.
        /// </summary>
        private void UpdateTournamentTree(Domain.Tournament tournament)
        {
            Controller.View.TournamentTreeController.UpdateTree(tournament);

            if (tournament.Final.IsFinished)
            {
                Controller.View.WinnerAvatarGameobject.SetActive(true);
                MonoSingleton<PokerApp>.Instance.GetProfile(tournament.Final.Winner)
                    .AddResponder(new Responder<PokerRemoteCommand>(OnWinnerLoaded));
            }
        }

        private void OnResultButtonClicked()
        {
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap);
            Debug.Log(string.Format("OnResultButtonClicked in TournamentResultState called OperationCode.Quit"));
            // The tournament is quit before the window opens, and the window is built from the
            // cached result message.
            MonoSingleton<TournamentController>.Instance.QuitTournament();

            // Compares the final's winner id with the local player's id and hands the outcome to
            // the window model as isPlayerWinner.
            var isPlayerWinner = _tournamentResultMessage.Tournament.Final.Winner == Controller.Model.PlayerProfile.Id;
            var resultWindowModel = new TournamentResultWindowModel(Controller.Model.GameType, _tournamentResultMessage,
                Controller.Model.PlayerProfile, AppModel.Instance.GameSettings, isPlayerWinner);
            MonoSingleton<PopUpController>.Instance
                .CreateOverlayWindowWithModel<TournamentResultWindowController>(resultWindowModel);
        }

        private void ApplyExperienceReward()
        {
            // The level is read before UpdateProfile replaces the stats, and each level crossed is
            // then queued once. For example, going from level 4 to level 6 queues 5 then 6, while
            // an unchanged or lower level queues nothing.
            var previousLevel = Controller.Model.PlayerProfile.Stats.Level;
            Controller.Model.PlayerProfile.UpdateProfile(_tournamentResultMessage.Person);
            for (var i = previousLevel + 1; i <= Controller.Model.PlayerProfile.Stats.Level; i++)
            {
                AppModel.Instance.PendingLevelUps.Enqueue(i);
            }
        }
    }
}
