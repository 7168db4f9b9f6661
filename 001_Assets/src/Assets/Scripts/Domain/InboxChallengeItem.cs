/*
 * An inbox entry for a challenge, holding the sender and the date as text. Only the three-argument
 * constructor assigns Id.
 */
using System;

namespace PokerKO.Domain
{
	[Serializable]
	public sealed class InboxChallengeItem : DomainObject
	{
		public readonly InboxUser Profile;
		public readonly string Date;

		public InboxChallengeItem(string id, InboxUser profile, string date)
		{
			Id = id;
			Profile = profile;
			Date = date;
		}

		public InboxChallengeItem(InboxUser profile, string date) 
		{
			Profile = profile;
			Date = date;
		}
	}
}
