/*
 * Runs the popup that offers the player an incoming game challenge, with accept and decline
 * buttons and an avatar countdown. When the popup starts it reads the challenge from its params
 * and starts a timer command on its own game object. A successful timer finish hides the popup.
 * Accepting sends an AcceptGameChallenge request and subscribes to PokerApp.GameCreated; when that
 * event fires, the player profile is updated and the play-now submenu opens. Declining deletes the
 * challenge, decrements the inbox counter and hides the popup. Closing drops the GameCreated
 * subscription and terminates the timer.
 */
using System;
using PokerKO.Components.AmazonAnalytics;
using UnityEngine;
using UnityEngine.EventSystems;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.AcceptGameChallenge;
using PokerKO.Net.Messages.RemoveGameChallenge;
using PokerKO.UI.Components;
using PokerKO.UI.Game;
using PokerKO.UI.Lobby.Commands;
using PokerKO.UI.Lobby.Submenus;
using SyroLio.Core;
using SyroLio.UI;

namespace PokerKO.UI.Lobby.Components
{
	public sealed class IncomingChallengeNotificationWindow : NotificationWindow
	{
		[SerializeField]
		private ExtendedButton _confirmButton;

		[SerializeField]
		private ExtendedButton _cancelButton;

		[SerializeField]
		private AvatarTimerController _avatarTimer;


		/// <summary>
		/// Timer command started in OnPopUpStart; it stays null until then, hence the null check in
		/// OnClosed.
		/// </summary>
		private AvatarTimerCommand _avatarTimerCommand;

		private ChallengeItem _latestChallenge;

		public IncomingChallengeNotificationWindow()
		{
		}

		protected override void OnStart()
		{
			base.OnStart();
			this._confirmButton.PointerClick.AddListener(this.OnConfirmButtonClicked);
			this._cancelButton.PointerClick.AddListener(this.OnCancelButtonClicked);
		}

		protected override void OnClosed()
		{
			base.OnClosed();
			// Drops the subscription taken on confirm, so a closed window no longer reacts to
			// GameCreated.
			MonoSingleton<PokerApp>.Instance.GameCreated -= this.OnGameCreated;
			if (null != this._avatarTimerCommand)
			{
				this._avatarTimerCommand.Terminate(false);
			}
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			this._confirmButton.PointerClick.RemoveAllListeners();
			this._cancelButton.PointerClick.RemoveAllListeners();
		}

		protected override void OnPopUpStart(object[] args)
		{
			base.OnPopUpStart(args);
			// The window must be opened with IncomingChallengeNotificationWindowParams; any other
			// params type makes the "as" cast yield null and this line throw.
			this._latestChallenge = (this._commandParams as IncomingChallengeNotificationWindowParams).ChallengeItem;
			this._avatarTimerCommand = MonoCommand.ExecuteOn<AvatarTimerCommand>(this.gameObject, new object[]
			{
				new AvatarTimerCommandParams(this._avatarTimer, AppConfig.GameConfig.ChallengeReceingWaitTime)
			});
			// The timer's completion is routed to OnChallengeTimerCommandFinished, which hides the
			// window only on a successful finish.
			this._avatarTimerCommand.AsyncToken.AddResponder(new Responder<StateCommand>(this.OnChallengeTimerCommandFinished));
		}

		protected override void OnAndroidBackButtonDown()
		{
			this.OnCancelButtonClicked();
		}

		private void OnChallengeTimerCommandFinished(StateCommand command)
		{
			// Any finish that is not a success leaves the window as it is.
			if (!command.FinishedWithSuccess)
			{
				return;
			}
			this.HideMessage();
		}

		private void OnConfirmButtonClicked()
		{
			MonoSingleton<AmazonAnalyticsController>.Instance.ChallengeAccepted();
			MonoSingleton<FirebaseAnalyticsController>.Instance.ChallengeAccepted();
			// Removing before adding keeps one subscription, even if confirm is clicked more than
			// once.
			MonoSingleton<PokerApp>.Instance.GameCreated -= this.OnGameCreated;
			MonoSingleton<PokerApp>.Instance.GameCreated += this.OnGameCreated;
			AppModel.Instance.InboxCounter.DecrementInboxChallengeItemsCount();
			// The same handler is passed for both callbacks of the responder, so it runs whatever
			// the outcome of the request.
			MonoSingleton<PokerApp>.Instance.Execute(OperationCode.AcceptGameChallenge, new RemoveGameChallengeMessage(this._latestChallenge.Id)).AddResponder(new Responder<PokerRemoteCommand>(this.OnAcceptedChallengeProcessed, this.OnAcceptedChallengeProcessed));
		}

		private void OnCancelButtonClicked()
		{
			MonoSingleton<AmazonAnalyticsController>.Instance.ChallengeDeclined();
			MonoSingleton<FirebaseAnalyticsController>.Instance.ChallengeDeclined();
			MonoSingleton<PokerApp>.Instance.DeleteGameChallenge(this._latestChallenge.Id);
			AppModel.Instance.InboxCounter.DecrementInboxChallengeItemsCount();
			AppModel.Instance.InboxCounter.SetChanged();
			this.HideMessage();
		}

		private void OnAcceptedChallengeProcessed(PokerRemoteCommand obj)
		{
			AcceptGameChallengeResponseMessage acceptGameChallengeResponseMessage = (AcceptGameChallengeResponseMessage)obj.ResponseMessage;
			// A failed accept shows the busy-player information popup. A successful one shows
			// nothing here; the game flow continues through OnGameCreated.
			if (!acceptGameChallengeResponseMessage.Success)
			{
				MonoSingleton<PopUpController>.Instance.CreatePopUp<InformationWindowController>(new object[]
				{
					new InformationWindowControllerParams(AppConfig.TextsConfig.Config.LobbySceneStrings.ChallengingBusyPlayerCaption, AppConfig.TextsConfig.Config.LobbySceneStrings.ChallengingBusyPlayerText, true)
				});
			}
		}

		private void OnGameCreated(GameCreatedMessage message)
		{
			// Unsubscribes first, so each confirm click leads to at most one submenu.
			MonoSingleton<PokerApp>.Instance.GameCreated -= this.OnGameCreated;
			AppModel.Instance.PlayerProfile.UpdateProfile(message.Player);
			AppModel.Instance.SetChanged();
			MonoSingleton<PopUpController>.Instance.CreatePopUpWithModel<LobbyPlayNowSubMenu>(GameFactory.CreateLobbyPlayNowSubMenuModel(GameFactory.CreateMatchSettings(message), true));
		}
	}
}
