/*
 * Holds the fixed parameters of one match: opponent, game type, who moves first, buy-in, closed
 * row indexes and AI level.
 */
using SyroLio.Core;
using PokerKO.Configs;

namespace PokerKO.Domain
{
	public sealed class MatchSettings : Observable
	{
		public readonly PlayerProfile OpponentProfile;
		public readonly GameType GameType;
		public readonly bool PlayerFirstTurn;
		public readonly int BuyIn;
		/// <summary>
		/// Readonly only prevents the field from being reassigned; anyone holding the array can
		/// still change its elements.
		/// </summary>
		public readonly int[] ClosedRowsIndexArray;
		public readonly int AiLevel;

		public MatchSettings(PlayerProfile opponentProfile, GameType tournamentType, bool playerFirstTurn, int buyIn, int[] closedRowsIndexArray, int ailevel)
		{
			OpponentProfile = opponentProfile;
			GameType = tournamentType;
			PlayerFirstTurn = playerFirstTurn;
			BuyIn = buyIn;
			ClosedRowsIndexArray = closedRowsIndexArray;
			AiLevel = ailevel;
		}

		/// <summary>
		/// Betting is enabled only for a positive buy-in, so a buy-in of 0 means an unstaked match.
		/// </summary>
		public bool IsBettingEnabled
		{
			get { return BuyIn > 0; }
		}
	}
}
