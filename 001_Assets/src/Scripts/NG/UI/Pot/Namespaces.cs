// A namespace that the game's result and reconnection windows import (using) but take no type from.
namespace PokerKO.Components.Security { }
