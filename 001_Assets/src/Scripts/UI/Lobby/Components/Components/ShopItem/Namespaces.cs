// Namespaces that StoreItemCell imports (using) but takes no type from.
namespace PokerKO.Scene.UI.Screens { }
namespace PokerKO.UI.Actions.ScrollRect { }
