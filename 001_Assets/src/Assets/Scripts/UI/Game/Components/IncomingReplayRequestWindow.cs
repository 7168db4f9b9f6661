/*
 * Shows an incoming replay request with accept and decline buttons and a countdown on the avatar
 * timer, and records the user's choice in Result before hiding. The timer command starts when the
 * pop-up opens and is terminated when the window closes. A successful timer finish counts as
 * TimedOut.
 */
using SyroLio.Core;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Lobby.Commands;
using UnityEngine;

namespace PokerKO.UI.Game.Components
{
	/// <summary>
	/// Notifies user on incoming replay reguest.
	/// </summary>
	public sealed class IncomingReplayRequestWindow : NotificationWindow
	{
		[SerializeField]
		private ExtendedButton _confirmButton = null;
		[SerializeField]
		private ExtendedButton _cancelButton = null;
		[SerializeField]
		private AvatarTimerController _avatarTimer = null;


		private AvatarTimerCommand _avatarTimerCommand;


		public ChallengeNotificationResultType Result
		{
			get;
			private set;
		}


		protected override void OnStart()
		{
			base.OnStart();
			_confirmButton.PointerClick.AddListener(OnConfirmButtonClicked);
			_cancelButton.PointerClick.AddListener(OnCancelButtonClicked);
		}


		#region Event Handlers
		/// <summary>
		/// Hides window.
		/// </summary>
		/// <param name="command">Command.</param>
		private void OnChallengeTimerCommandFinished(StateCommand command)
		{
			// A timer that finishes without success leaves Result unchanged and does not hide the
			// window.
			if (!command.FinishedWithSuccess)
			{
				return;
			}

			// Result is set before HideMessage, so it is already final when hiding starts.
			Result = ChallengeNotificationResultType.TimedOut;
			HideMessage();
		}

		/// <summary>
		/// Hides window.
		/// </summary>
		private void OnConfirmButtonClicked()
		{
			Result = ChallengeNotificationResultType.Accepted;
			HideMessage();
		}

		/// <summary>
		/// Hides window.
		/// </summary>
		private void OnCancelButtonClicked()
		{
			Result = ChallengeNotificationResultType.Declined;
			HideMessage();
		}
		#endregion

		#region Lifecycle Methods
		protected override void OnClosed()
		{
			base.OnClosed();

			// The timer only exists after OnPopUpStart, so this check covers a close before the
			// pop-up started.
			if (null != _avatarTimerCommand)
				_avatarTimerCommand.Terminate(false);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			_confirmButton.PointerClick.RemoveAllListeners();
			_cancelButton.PointerClick.RemoveAllListeners();
		}

		protected override void OnPopUpStart(params object[] args)
		{
			base.OnPopUpStart(args);
			_avatarTimerCommand = MonoCommand.ExecuteOn<AvatarTimerCommand>(
				gameObject,
				new AvatarTimerCommandParams(_avatarTimer, AppConfig.GameConfig.ChallengeReceingWaitTime)
			);
			_avatarTimerCommand.AsyncToken.AddResponder(
				new Responder<StateCommand>(OnChallengeTimerCommandFinished)
			);
		}

		protected override void OnAndroidBackButtonDown()
		{
			// The Android back button counts as declining.
			OnCancelButtonClicked();
		}
		#endregion
	}
}
