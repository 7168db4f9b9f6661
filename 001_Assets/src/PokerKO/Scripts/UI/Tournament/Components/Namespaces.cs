// A namespace that TournamentResultWindowController imports (using) but takes no type from.
namespace PokerKO.UI.Shop { }
