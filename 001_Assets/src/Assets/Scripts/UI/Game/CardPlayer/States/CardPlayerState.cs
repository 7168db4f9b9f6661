/*
 * Abstract base for states whose owner is a CardPlayerController.
 */
using SyroLio.States;

namespace PokerKO.UI.Game.CardPlayer.States
{
	public abstract class CardPlayerState: StateWithTypeCommand<CardPlayerController>
	{
	}
}
