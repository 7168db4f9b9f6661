/*
 * Reacts to changes in the incoming challenges by showing a notification for the first challenge,
 * if there is one.
 */
using PokerKO.Domain;
using PokerKO.UI.Components;
using SyroLio.Core;

namespace PokerKO.UI.Lobby.Components
{
	public sealed class LobbySceneIncomingChallengeController : IncomingChallengeController
	{
		private const float kChallengeNotificationShowDuration = 3f;

		private ChallengeItem _latestChallenge;

		private bool _isActiveChallenge;

		public LobbySceneIncomingChallengeController()
		{
		}

		protected override void OnModelChanged(PokerKO.Domain.IncomingChallenges model)
		{
			ChallengeItem firstChallenge = model.GetFirstChallenge();
			if (firstChallenge == null)
			{
				return;
			}
			// When challenges can't be accepted, only a simple notification is shown and the guard
			// field is not touched.
			if (!model.CanAcceptChallenges)
			{
				this.ShowSimpleChallengeNotification(firstChallenge);
				return;
			}
			// The field acts as a guard, so only one interactive challenge window is open at a
			// time. It is cleared when that window closes, and the next model change can then show
			// another.
			if (this._latestChallenge == null)
			{
				this._latestChallenge = firstChallenge;
				MonoSingleton<PopUpController>.Instance.NotificationController.ShowNotification<IncomingChallengeNotificationWindow>(firstChallenge.Profile, AppConfig.TextsConfig.Config.LobbySceneStrings.IncomingChallengeText, this.OnNotificationWindowClosed,
					firstChallenge
				);
			}
		}

		private void OnNotificationWindowClosed(PopUpWindowController obj)
		{
			obj.Closed -= this.OnNotificationWindowClosed;
			this._latestChallenge = null;
		}
	}
}
