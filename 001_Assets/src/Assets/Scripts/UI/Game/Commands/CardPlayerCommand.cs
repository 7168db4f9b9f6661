/*
 * Abstract base for commands run against a CardPlayerController.
 */
using SyroLio.Core;
using PokerKO.UI.Game.CardPlayer;

namespace PokerKO.UI.Game.Commands
{
	public abstract class CardPlayerCommand: StateWithTypeCommand<CardPlayerController>
	{
	}
}
