// A namespace that the inbox submenu and its model import (using) but take no type from.
namespace PokerKO.UI.Lobby.Components.EntryList { }
