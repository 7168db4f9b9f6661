/*
 * The kinds of inbox items, with None for no kind.
 */
namespace PokerKO.Domain
{
	public enum InboxItemType
	{
		None,
		CasinoChips,
		PlayerChips,
		PlayerChipsRequest,
		SpecialOffer
	}
}
