/*
 * Chooses a UI strategy by the runtime type of the controller. Game and lobby scenes get tutorial
 * strategies, tournament scenes get the ordinary TournamentStrategy, and any other controller gets
 * null.
 */
using PokerKO.UI.Game;
using PokerKO.UI.Lobby;
using PokerKO.UI.Tournament;
using PokerKO.UI.Tutorial.Game;
using PokerKO.UI.Tutorial.Lobby;
using SyroLio.UI;
using UnityEngine;

namespace PokerKO.UI.Tutorial
{
	public sealed class TutorialAppStrategyFactory : DefaultAppStrategyFactory
	{
		public TutorialAppStrategyFactory()
		{

		}

		public override UIControllerStrategy CreateStrategy(UIController controller)
		{
			if (controller is GameSceneController)
			{
				return new TutorialGameStrategy();
			}
			
			if (controller is LobbySceneController)
			{
				return new TutoriaLobbyStrategy();
			}

			if (controller is TournamentSceneController)
			{
				return new TournamentStrategy();
			}
			
			return null;
		}
	}
}
