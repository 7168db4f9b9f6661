/*
 * A BasicUser with a Ring; updating from a Person copies the basic data, then the person's active
 * ring type and level.
 */
namespace PokerKO.Domain
{
	public class AdvancedUser : BasicUser
	{
		public Ring Ring;

		public AdvancedUser() : base()
		{
			Ring = new Ring();
		}

		public AdvancedUser(string userName, AvatarInfo avatar, Ring ring) : base(userName, avatar)
		{
			Ring = ring;
		}

		public override void UpdateProfile(Person player)
		{
			base.UpdateProfile(player);
			SetActiveRing(player.Ring, player.RingLevel);
		}

		public void SetActiveRing(GameType activeRingType, int level)
		{
			Ring.SetActiveRing(activeRingType, level);
		}
	}
}
