/*
 * Base for the lobby states that types their Controller as LobbySceneController.
 */
using SyroLio.UI;
using PokerKO.Domain;

namespace PokerKO.UI.Lobby.States
{
	public abstract class LobbyState : UIPokerKOState<LobbySceneController>
	{ 
	}
}
