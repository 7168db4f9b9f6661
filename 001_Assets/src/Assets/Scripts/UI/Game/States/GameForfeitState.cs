/*
 * A state with no members of its own, so all of its behaviour comes from GameState.
 */
using SyroLio.UI;

using PokerKO.Net.Messages;
using PokerKO.UI.Components;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Lobby.Components;

namespace PokerKO.UI.Game.States
{
	public sealed class GameForfeitState : GameState
	{
	}
}
