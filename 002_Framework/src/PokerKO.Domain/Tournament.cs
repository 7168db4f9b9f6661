/*
 * Builds and queries a knockout tournament tree. Create splits the players between two halves
 * whose rounds halve in size, and AllMatches flattens every match round by round so that the
 * per-player queries can filter it. GetBestHand and IsStillPlaying both work on GetMatches, which
 * gives one player's matches in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PokerKO.TO;

namespace PokerKO.Domain
{
	// A knockout tree: Left and Right hold the rounds of each half (the first round first), Final joins their winners.
	public sealed class Tournament : DomainObject
	{
		[Field (0x01)]
		public GameType Type;

		[Field (0x02)]
		public TournamentStage[] Left;

		[Field (0x03)]
		public TournamentStage[] Right;

		[Field (0x04)]
		public Match Final;

		public Tournament ()
		{
		}

		public static Tournament Create (GameType type, int playerCount)
		{
			var tournament = new Tournament { Id = Guid.NewGuid ().ToString (), Type = type, Final = NewMatch () };
			// For 16 players each half gets 8, and CreateHalf(8) makes rounds of 4, 2 and 1
			// matches: 15 matches with the final.
			tournament.Left = CreateHalf (playerCount / 2);
			tournament.Right = CreateHalf (playerCount / 2);
			return tournament;
		}

		private static TournamentStage[] CreateHalf (int players)
		{
			var stages = new List<TournamentStage> ();
			// Integer halving stops after the one-match round; a half with fewer than 2 players
			// gets no rounds.
			for (int matches = players / 2; matches >= 1; matches /= 2)
			{
				stages.Add (new TournamentStage { Matches = Enumerable.Range (0, matches).Select (i => NewMatch ()).ToArray () });
			}
			return stages.ToArray ();
		}

		private static Match NewMatch ()
		{
			return new Match { Id = Guid.NewGuid ().ToString (), Player1 = string.Empty, Player2 = string.Empty };
		}

		// every match in play order: the rounds of both halves, then the final
		public IEnumerable<Match> AllMatches ()
		{
			int rounds = Math.Max (Left == null ? 0 : Left.Length, Right == null ? 0 : Right.Length);
			for (int i = 0; i < rounds; i++)
			{
				if (Left != null && i < Left.Length)
					foreach (var match in Left [i].Matches)
						yield return match;
				if (Right != null && i < Right.Length)
					foreach (var match in Right [i].Matches)
						yield return match;
			}
			if (Final != null)
				yield return Final;
		}

		public List<Match> GetMatches (string playerId)
		{
			return AllMatches ().Where (m => m.HasPlayer (playerId)).ToList ();
		}

		public HandRank GetBestHand (string playerId)
		{
			// Matches with no recorded hand for the player are skipped; with none left the result
			// is null.
			return GetMatches (playerId).Select (m => HandRankTO.Convert (m.GetHighestHand (playerId)))
				.Where (h => h != null).OrderByDescending (h => h).FirstOrDefault ();
		}

		public bool IsStillPlaying (Person player)
		{
			// AllMatches lists later rounds after earlier ones, so the last match found is the
			// player's latest; a player in no match is not playing.
			var last = GetMatches (player.Id).LastOrDefault ();
			return last != null && !last.IsFinished;
		}
	}

	public sealed class TournamentStage : TransferObject
	{
		[Field (0x00)]
		public Match[] Matches;

		public TournamentStage ()
		{
		}
	}
}
