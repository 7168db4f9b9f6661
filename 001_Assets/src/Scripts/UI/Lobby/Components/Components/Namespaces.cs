// A namespace that OutdatedVersionWindowController imports (using) but takes no type from.
namespace PokerKO.UI.Lobby.ScrollRect { }
