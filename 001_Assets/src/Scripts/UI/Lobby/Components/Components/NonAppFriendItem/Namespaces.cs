// Namespaces that the lobby's components import (using) but take no type from.
namespace PokerKO.Net.API.Domain { }
namespace PokerKO.UI.Audio { }
namespace PokerKO.UI.Lobby.Actions { }
namespace PokerKO.UI.Lobby.Animations { }
namespace PokerKO.UI.Models { }
namespace PokerKO.UI.Scene.Actions { }
namespace PokerKO.UI.Scene.Commands { }
