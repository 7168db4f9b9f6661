// A namespace that TournamentRingInfoCell imports (using) but takes no type from.
namespace PokerKO.UI.Helpers { }
