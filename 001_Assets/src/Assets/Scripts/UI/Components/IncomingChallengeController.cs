using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Domain;

namespace PokerKO.UI.Components
{
	/// <summary>
	/// Watches the incoming challenges of a scene; each scene decides what a new challenge shows.
	/// </summary>
	public abstract class IncomingChallengeController : MGComponentWithModel<IncomingChallenges>
	{
		// A short notice naming the challenger: the challenge waits in the inbox.
		protected void ShowSimpleChallengeNotification(ChallengeItem challenge)
		{
			// NotificationController is null outside the lobby and game scenes, so this only works
			// there.
			MonoSingleton<PopUpController>.Instance.NotificationController.ShowNotification<ChallengeNotificationWindow>(
				challenge.Profile, AppConfig.TextsConfig.Config.GameSceneStrings.IncomingChallengeText);
		}
	}
}
