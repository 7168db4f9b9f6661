/*
 * Carries the title text the login popup shows.
 */
namespace PokerKO.UI.Lobby.Components
{
	public sealed class LoginWindowControllerParams
	{
		public readonly string TitleText;

		public LoginWindowControllerParams(string titleText)
		{
			this.TitleText = titleText;
		}
	}
}
