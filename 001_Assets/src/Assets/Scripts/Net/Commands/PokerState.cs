using PokerKO.Net;
using SyroLio.Core;

// The base of the game's network commands: a StateCommand that reaches the server through PokerApp.
public class PokerState : StateCommand
{
	public PokerState()
	{
	}

	protected PokerApp App
	{
		// The shared PokerApp singleton; every command talks through the same peer.
		get { return PokerApp.Instance; }
	}
}
