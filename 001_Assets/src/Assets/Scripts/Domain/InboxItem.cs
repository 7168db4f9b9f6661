/*
 * An immutable inbox entry whose type depends on the constructor used. An amount alone gives
 * casino chips, a profile with an amount gives player chips, a profile alone gives a chip request,
 * and amount, price and expiry together give a special offer.
 */
using System;

namespace PokerKO.Domain
{
	[Serializable]
	public class InboxItem : DomainObject
	{
		public readonly InboxItemType InboxItemType;
		public readonly InboxUser Profile;
		public readonly int Amount;
		public readonly int Price;
		public readonly DateTime ExpirationTime;

		public InboxItem(InboxItemType inboxItemType, InboxUser profile, int amount, int price, DateTime expirationTime)
		{
			InboxItemType = inboxItemType;
			Profile = profile;
			Amount = amount;
			Price = price;
			ExpirationTime = expirationTime;
		}

		/// <summary>
		/// The convenience constructors other than the special offer set the price to zero and use
		/// the local time at construction as ExpirationTime.
		/// </summary>
		public InboxItem(int amount) : this(InboxItemType.CasinoChips, null, amount, 0, DateTime.Now) 
		{
		}

		public InboxItem(InboxUser profile, int amount) : this(InboxItemType.PlayerChips, profile, amount, 0, DateTime.Now)
		{
		}

		public InboxItem(InboxUser profile) : this(InboxItemType.PlayerChipsRequest, profile, 0, 0, DateTime.Now)
		{ 
		}

		public InboxItem(int amount, int price, DateTime expirationTime) : this(InboxItemType.SpecialOffer, null, amount, price, expirationTime)	
		{
		}
	}
}
