// Namespaces that the lobby's view and states import (using) but take no type from.
namespace PokerKO.UI.Lobby.Components.IncomingChallenges { }
namespace PokerKO.UI.Lobby.Components.SeatRequestInfo { }
