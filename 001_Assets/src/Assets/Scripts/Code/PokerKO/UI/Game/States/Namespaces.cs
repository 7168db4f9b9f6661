// Namespaces that GameResultState imports (using) but takes no type from.
namespace FullScreenLayer { }
namespace PokerKO.UI.AvatarView { }
namespace PokerKO.UI.Badges { }
namespace PokerKO.UI.Game.Tutorial { }
