// Namespaces that LobbyTournamentSubMenu imports (using) but takes no type from.
namespace PokerKO.Multiscene { }
namespace PokerKO.UI.Lobby.Components.WalletBalance { }
