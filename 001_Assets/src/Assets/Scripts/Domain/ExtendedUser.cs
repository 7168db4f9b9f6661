/*
 * Extends a user with a BasicStats record, and refreshes the name, avatar, active ring and stats
 * together from a server Person.
 */
namespace PokerKO.Domain
{
	public class ExtendedUser : AdvancedUser
	{
		public BasicStats Stats;

		public ExtendedUser() : base()
		{
			Stats = new BasicStats();
		}

		public ExtendedUser(string userName, AvatarInfo avatarType, Ring ring, BasicStats stats) : base(userName, avatarType, ring)
		{
			Stats = stats;
		}

		/// <summary>
		/// Does not call the base version. It repeats the Id, name and avatar writes, then maps
		/// PerfectWins to KOVictories and PerfectLosses to KOLosses, so Ring and Stats must be
		/// non-null.
		/// </summary>
		public override void UpdateProfile(Person player)
		{
			this.Id = player.Id;
			this.UserName = player.Name;
			Avatar = new AvatarInfo(player.Avatar, player.PictureUrl);
			Ring.ActiveRingType = player.Ring;
			Ring.ActiveRingLevel = player.RingLevel;
			Stats.Chips = player.Chips;
			Stats.KOLosses = player.PerfectLosses;
			Stats.KOVictories = player.PerfectWins;
			Stats.Level = player.Level;
			Stats.Victories = player.Wins;
			Stats.Losses = player.Losses;
		}
	}
}
