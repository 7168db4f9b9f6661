/*
 * Pairs the challenging user's profile with the buy-in amount the challenge asks for; both are
 * readonly.
 */
using System;

namespace PokerKO.Domain
{
	[Serializable]
	public class ChallengeItem : DomainObject
	{
		public readonly BasicUser Profile;
		public readonly int BuyInAmount;

		public ChallengeItem (BasicUser profile, int buyInAmount)
		{
			Profile = profile;
			BuyInAmount = buyInAmount;
		}
	}
}
