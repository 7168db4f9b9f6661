using SyroLio.Core;

namespace PokerKO.UI.Components
{
	/// <summary>
	/// A friend came online: a short notice with the friend's name and picture.
	/// </summary>
	public sealed class FriendsNotificationWindow : SimpleNotificationWindow
	{
		protected override void OnPopUpStart(object[] args)
		{
			base.OnPopUpStart(args);
			// The friend sound plays after the base window has been set up.
			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.FriendEnterGame, false);
		}
	}
}
