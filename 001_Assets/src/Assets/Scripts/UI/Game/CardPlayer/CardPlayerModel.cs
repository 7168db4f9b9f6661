/*
 * Holds one card player's table state (hands, active row, profile and match settings) and the
 * index of the hand that last got a card. Raising a bet takes the chips from the profile's stats.
 */
using SyroLio.Core;
using PokerKO.Domain;
using PokerKO.UI.Game.Components;
using Hand = PokerKO.UI.Game.Components.Hand;

namespace PokerKO.UI.Game.CardPlayer
{
	public sealed class CardPlayerModel : Observable
	{
		public readonly Hand[] Hands;
		
		public readonly ActiveRow ActiveRow;
		public readonly MatchSettings MatchSettings;
		public readonly ExtendedUser Profile;
		/// <summary>
		/// Set by the user controller after a dragged card is placed. The model is then marked
		/// changed.
		/// </summary>
		public int LastTurnHandIndex;

		public CardPlayerModel (Hand[] hands, ActiveRow activeRow, ExtendedUser profile, MatchSettings matchSettings)
		{
			this.Hands = hands;
			this.ActiveRow = activeRow;
			this.Profile = profile;
			this.MatchSettings = matchSettings;
		}

		public void RaiseBet (int amount)
		{
			Profile.Stats.ConsumeChips(amount);
		}
	}
}
