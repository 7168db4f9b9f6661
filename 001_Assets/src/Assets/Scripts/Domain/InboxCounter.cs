/*
 * Counts unread gift and challenge inbox items, and TotalItemCount adds them together, so 3 gifts
 * and 2 challenges give 5.
 */
using SyroLio.Core;

namespace PokerKO.Domain
{
	public sealed class InboxCounter : Observable
	{
		public int InboxGiftItemsCount;
		public int InboxChallengeItemsCount;

		public InboxCounter() 
		{ 
		}

		public int TotalItemCount
		{
			get { return InboxGiftItemsCount + InboxChallengeItemsCount; }
		}

		public void SetInboxGiftItemsCount(int count)
		{
			InboxGiftItemsCount = count;
		}

		public void IncrementInboxGiftItemsCount()
		{
			InboxGiftItemsCount++;
		}

		/// <summary>
		/// Decrements stop at zero, but the Set methods store any value, including a negative one.
		/// </summary>
		public void DecrementInboxGiftItemsCount()
		{
			if (InboxGiftItemsCount > 0)
				InboxGiftItemsCount--;
		}

		public void SetInboxChallengeItemsCount(int count)
		{
			InboxChallengeItemsCount = count;
		}

		public void IncrementInboxChallengeItemsCount()
		{
			InboxChallengeItemsCount++;
		}

		public void DecrementInboxChallengeItemsCount()
		{
			if (InboxChallengeItemsCount > 0)
				InboxChallengeItemsCount--;
		}
	}
}
