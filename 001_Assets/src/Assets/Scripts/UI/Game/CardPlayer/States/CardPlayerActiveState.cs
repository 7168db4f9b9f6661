/*
 * A concrete card player state with nothing beyond CardPlayerState.
 */
namespace PokerKO.UI.Game.CardPlayer.States
{
    public sealed class CardPlayerActiveState: CardPlayerState
    {
    }
}
