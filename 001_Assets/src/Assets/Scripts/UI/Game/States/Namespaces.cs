// A namespace that GamePlayState imports (using) but takes no type from.
namespace PokerKO.UI.Game.StateMachine.Commands { }
