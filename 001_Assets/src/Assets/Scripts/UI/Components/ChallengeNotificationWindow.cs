using SyroLio.Core;

namespace PokerKO.UI.Components
{
	/// <summary>
	/// A challenge came in while the player can't accept it: a short notice that it waits in the inbox.
	/// </summary>
	public sealed class ChallengeNotificationWindow : SimpleNotificationWindow
	{
		protected override void OnPopUpStart(object[] args)
		{
			base.OnPopUpStart(args);
			// false: the clip is not cached and loads from Resources each time the window opens.
			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ChallengeReceived, false);
		}
	}
}
