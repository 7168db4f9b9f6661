/*
 * Runs the login sequence as an app state: it connects to the server, sends a login message built
 * from the saved model, applies the response to the model and configs, and then loads the scene
 * for the player's reported location. Each step is chained through responders, so control moves
 * from OnScheduledUpdate to OnConnected, Login and OnLoginSuccess. A connect, login or profile
 * failure goes to OnConnectFault, which reschedules the update and so restarts from the connect
 * step. The command finishes only inside UpdateLocalProfile, after the profile has been written to
 * the model.
 */
namespace PokerKO.Commands
{
    using System;
    using SyroLio;
    using PokerKO.Configs;
    using PokerKO.Net;
    using PokerKO.Net.Commands;
    using PokerKO.Net.Messages.Login;
    using PokerKO.States;
    using SyroLio.Core;
    using SyroLio.Net.Facebook;
    using SyroLio.UI;
    using UI.Commands;
    using UI.Game;
    using UI.Lobby;
    using UI.Tournament;
    using UnityEngine;

    public sealed class LoginCommand : AppState
    {
        /// <summary>
        /// Delay, passed to ScheduleUpdate, before a failed attempt starts over.
        /// </summary>
        private const float kTimeOutTime = 3.0f;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // Defers the connect to the scheduled update, so the retry path in OnConnectFault
            // reuses the same entry point.
            ScheduleUpdate();
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            PokerApp.Instance.Connect().AddResponder(new Responder<StateCommand>(OnConnected, OnConnectFault));
        }

        private void Login()
        {
            // Without a Facebook id the picture URL is empty; otherwise it is a square Facebook
            // picture path using the configured size for both sides.
            var url = string.IsNullOrEmpty(AppModel.Instance.PlayerFBID) ? 
                string.Empty
                : FacebookController.Instance.FormProfilePicturePath(AppModel.Instance.PlayerFBID, AppConfig.FacebookConfig.kProfilePictureSize, AppConfig.FacebookConfig.kProfilePictureSize);;

            PokerApp.Instance.Execute(OperationCode.Login, new LoginMessage
            {
                PlayerId = AppModel.Instance.PlayerID,
                PlayerFacebookId = AppModel.Instance.PlayerFBID,
                Email = AppModel.Instance.Email,
                PictureUrl = url,
                DevicePlatform = Application.platform == RuntimePlatform.Android ? PokerKO.Domain.DevicePlatform.Android
                    : Application.platform == RuntimePlatform.IPhonePlayer ? PokerKO.Domain.DevicePlatform.iOS : PokerKO.Domain.DevicePlatform.Editor,
                DeviceToken = AppModel.Instance.DeviceToken,
                ConfigVersion = AppModel.Instance.ServerConfigVersion
                
            }).AddResponder(new Responder<PokerRemoteCommand>(OnLoginSuccess, OnConnectFault));
        }

        private void OnConnected(StateCommand command)
        {
            Login();
        }

        private void OnConnectFault(StateCommand command)
        {
            ScheduleUpdate(kTimeOutTime);
        }

        private void OnLoginSuccess(PokerRemoteCommand command)
        {
            var opResponse = (LoginResponseMessage) command.ResponseMessage;
			
			// HourlyBonus is a count of seconds: for example 600 sets the next bonus time ten
			// minutes after now, in UTC.
			Controller.Model.HourlyBonusData.SetNextBonusTime(DateTime.UtcNow.Add(new TimeSpan(0, 0, opResponse.HourlyBonus)));
			Controller.Model.HourlyBonusData.SetChanged();
			
            Controller.Model.InboxCounter.SetInboxGiftItemsCount(opResponse.GiftCount);
            Controller.Model.InboxCounter.SetInboxChallengeItemsCount(opResponse.ChallengeCount);

            // A DailyBonus value of zero is read as the bonus being available now.
            Controller.Model.DailyBonusAvailable = opResponse.DailyBonus == 0;
            Controller.Model.AccountPermissionLevel = opResponse.AccountPermissionLevel;
			
            Controller.Model.InboxCounter.SetChanged();

            Debug.Log(opResponse.Message);

            // The bonus and inbox values above are already applied when this check returns, but
            // ConfigsLoaded and the stored config version stay unchanged and FinishCommand is not
            // called.
            if(opResponse.ServerVersion != AppModel.CurrentServerVersion)
            {
                Controller.ApplyOutdatedVersionState();
                return;
            }

            // Configs from the response are applied only when their version differs from the
            // stored one; each is set in AppConfig and saved under its own file name in Documents.
            if (opResponse.ConfigVersion != AppModel.Instance.ServerConfigVersion)
            {
                AppConfig.DailyBonusConfig.Config = opResponse.DailyBonusConfig;
                AppConfig.HourlyBonusConfig.Config = opResponse.HourlyBonusConfig;
                AppConfig.ExperienceConfig.Config = opResponse.ExperienceConfig;
				AppConfig.TournamentInfoConfig.Config = opResponse.TournamentInfoConfig;
                AppConfig.StakesConfig.Config = opResponse.StakesConfig;
                AppConfig.TextsConfig.Config = opResponse.TextsConfig;
				
				DailyBonusConfigFile.Save(AppConfig.DailyBonusConfig, StorageType.Documents, "DailyBonusConfig");
				HourlyBonusConfigFile.Save(AppConfig.HourlyBonusConfig, StorageType.Documents, "HourlyBonusConfig");
                ExperienceConfigFile.Save(AppConfig.ExperienceConfig, StorageType.Documents, "ExperienceConfig");
				TournamentInfoConfigFile.Save(AppConfig.TournamentInfoConfig, StorageType.Documents, "TournamentConfig");
				StakesConfigFile.Save(AppConfig.StakesConfig, StorageType.Documents, "StakesConfig");
				TextsConfigFile.Save(AppConfig.TextsConfig, StorageType.Documents, "TextsConfig");
			}
			
            AppModel.Instance.ConfigsLoaded = true;
            // Stored after the configs, so the next login message reports the version just
            // received.
            AppModel.Instance.ServerConfigVersion = opResponse.ConfigVersion;

            // A new account signed in with Facebook first gets its name from Facebook, then the
            // profile is fetched again by ActivePlayerId; otherwise the profile in the login
            // response is used directly.
            if (opResponse.IsNew && AppModel.Instance.GameSettings.IsLoggedIn)
            {
                MonoCommand.ExecuteOn<UpdateProfileWithFacebookName>(gameObject, new object[0])
                    .AsyncToken.AddResponder(new Responder<StateCommand>(OnFirstNameLoadFinished));
            }
            else
            {
                UpdateLocalProfile(opResponse.Person, opResponse.Profile);
            }
			
			Debug.Log(string.Format("OnLoginSuccess, message = {0}", JSonSerializer.Serialize(opResponse, true)));

            // The scene loads right away on every path, so on the Facebook-name path it can load
            // before the profile update and FinishCommand run.
            switch (opResponse.Location)
            {
                case PlayerLocation.Lobby:
                    // The lobby is loaded only when it is not already the current scene.
                    if (UIManager.CurrentSceneController.GetType() != typeof(LobbySceneController))
                    {
                        UIManager.Load(typeof(LobbySceneController));
                    }
                    break;
                case PlayerLocation.TournamentTree:
                    UIManager.Load(typeof(TournamentSceneController), new object[] { true });
                    break;
                case PlayerLocation.Tutorial:
                    Debug.Log("On Login in Tutorial location called OperationCode.Quit");
                    // A saved tutorial location sends Quit to the server and returns the player to
                    // the lobby instead of resuming.
                    PokerApp.Instance.Execute(OperationCode.Quit);
                    UIManager.Load(typeof(LobbySceneController));
                    break;
                case PlayerLocation.TutorialGame:
                    UIManager.Load(typeof(GameSceneController));
                    break;
                case PlayerLocation.Game:
                    UIManager.Load(typeof(GameSceneController));
                    break;
            }
        }

        private void OnFirstNameLoadFinished(StateCommand command)
        {
            PokerApp.Instance.GetProfile(AppModel.Instance.ActivePlayerId).AddResponder(new Responder<PokerRemoteCommand>(OnGetProfileSuccess, OnConnectFault));
        }

        private void OnGetProfileSuccess(PokerRemoteCommand command)
        {
            var opResponse =
                command.ResponseMessage as Net.Messages.GetPersonProfile.GetPersonProfileResponseMessage;

            UpdateLocalProfile(opResponse.Person, opResponse.Profile);
        }

        /// <summary>
        /// Copies the person and tournament stats into PlayerProfile and flags it changed before
        /// ending the command; this is the one place the command calls FinishCommand.
        /// </summary>
        private void UpdateLocalProfile(Domain.Person person, Domain.PersonProfile personProfile)
        {
            Controller.Model.PlayerProfile.UpdateProfile(person);
            Controller.Model.PlayerProfile.UpdateTournamentStats(personProfile);
            Controller.Model.PlayerProfile.SetChanged();
            FinishCommand();
        }
    }
}
