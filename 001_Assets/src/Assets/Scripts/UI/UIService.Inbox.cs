using PokerKO.UI.Lobby.Components.InboxChallenge;
using PokerKO.UI.Lobby.Components.InboxGiftItem;

namespace PokerKO.UI
{
	// The data providers of the inbox tables (gifts and challenges), as many items as the inbox counter holds.
	public static partial class UIService
	{
		public static InboxChallengeItemsDataProvider CreateInboxChallengeItemsDataProvider(int loadableCompositeCellQuantity,
			int compositeCellCacheSize, int itemsPerCompositeCell)
		{
			return new InboxChallengeItemsDataProvider(AppModel.Instance.InboxCounter.InboxChallengeItemsCount,
				loadableCompositeCellQuantity, compositeCellCacheSize, itemsPerCompositeCell);
		}

		public static InboxItemsDataProvider CreateInboxGiftItemsDataProvider(int loadableCompositeCellQuantity,
			int compositeCellCacheSize, int itemsPerCompositeCell)
		{
			return new InboxItemsDataProvider(AppModel.Instance.InboxCounter.InboxGiftItemsCount,
				loadableCompositeCellQuantity, compositeCellCacheSize, itemsPerCompositeCell);
		}
	}
}
