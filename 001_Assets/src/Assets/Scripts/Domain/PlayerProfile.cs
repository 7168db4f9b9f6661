/*
 * Holds the local player's full profile: basic and extended stats, experience, jokers, stake tier
 * and per-ring tournament records. Server data arrives through UpdateProfile for the player record
 * and UpdateTournamentStats for the rings. The remaining methods set or consume chips and jokers.
 */
using System;
using System.Collections.Generic;
using PokerKO.Configs;
using PokerKO.TO;
using PokerKO;


namespace PokerKO.Domain
{
	[Serializable]
	public sealed partial class PlayerProfile : ExtendedUser
	{
		public ExtendedStats ExtendedStats;		
		public StakeInfo StakeInfo;
		public int CurrentExperienceAmount;
        /// <summary>
        /// Must already be populated when UpdateTournamentStats runs, because that method only
        /// updates entries that are already here.
        /// </summary>
        public List<TournamentRing> TournamentStats;
        public int Jokers;

		public PlayerProfile() : base()
		{
			ExtendedStats = new ExtendedStats();
            InitRings();
		}

		/// <summary>
		/// Overwrites the whole profile from a Person without calling the base version. StakeInfo
		/// is looked up by the new level, so the stakes table needs an entry for every level the
		/// server can return.
		/// </summary>
		public override void UpdateProfile(Person player)
		{
			this.Id = player.Id;
			this.UserName = player.Name;
			Avatar = new AvatarInfo(player.Avatar, player.PictureUrl);
			CurrentExperienceAmount = player.Experience;
            Jokers = player.Jokers;

			Ring.ActiveRingType = player.Ring;
			Ring.ActiveRingLevel = player.RingLevel;
			Stats.Chips = player.Chips;
			Stats.KOLosses = player.PerfectLosses;
			Stats.KOVictories = player.PerfectWins;
			Stats.Level = player.Level;
			Stats.Victories = player.Wins;
			Stats.Losses = player.Losses;
			ExtendedStats.HandsLost = player.HandsLost;
			ExtendedStats.HandsWon = player.HandsWon;
			ExtendedStats.HighestWin = player.HighestWin;
			ExtendedStats.HighestHand = HandRankTO.Convert(player.HighestHand);
			ExtendedStats.ConsecutiveWins = player.ConsecutiveWins;
			ExtendedStats.TotalChipsWon = player.TotalChipsWon;
            Jokers = player.Jokers;

			StakeInfo = AppConfig.StakesConfig.Config.StakesByLevel[player.Level];
		}

        /// <summary>
        /// For each ring already in TournamentStats, copies victories, level, progress and
        /// participations from the matching ring in the loaded profile. A ring missing from the
        /// loaded profile has all four values reset to 0, and rings found only in the loaded
        /// profile are not added.
        /// </summary>
        public void UpdateTournamentStats(PersonProfile personProfile)
        {
            foreach (var playerRing in TournamentStats)
            {
                var loadedRing = personProfile.FindRing(playerRing.Type);
                if (loadedRing != null)
                {
                    playerRing.Victories = loadedRing.Victories;
                    playerRing.Level = loadedRing.Level;
                    playerRing.Progress = loadedRing.Progress;
                    playerRing.Participations = loadedRing.Participations;
                }
                else
                {
                    playerRing.Victories = 0;
                    playerRing.Level= 0;
                    playerRing.Progress= 0;
                    playerRing.Participations = 0;
                }
            }
        }

        public void UpdateChipsAmount(int chipsAmount)
        {
            Stats.SetChipsAmount(chipsAmount);
        }

        /// <summary>
        /// Delegates to BasicStats, which subtracts without checking the balance.
        /// </summary>
        public void ConsumeChips(int amount)
        {
            Stats.ConsumeChips(amount);
        }

        public void UpdateJokerAmount(int amount)
        {
            Jokers = amount;
        }

        /// <summary>
        /// Decrements without a floor, so calling it with zero jokers leaves -1.
        /// </summary>
        public void ConsumeJoker()
        {
            Jokers--;
        }

    }
}
