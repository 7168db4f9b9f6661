/*
 * Routes the lobby's state changes through the controller's state machine, one method per state.
 * Because the methods are virtual, a subclass can change what each transition does.
 */
using UnityEngine;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Game;
using PokerKO.UI.Lobby.Components.TournamentScroll;
using PokerKO.UI.Lobby.Submenus.TournamentSubMenu;
using PokerKO.UI.Lobby.States;

namespace PokerKO.UI.Lobby
{
	public class LobbyStrategy : UIControllerStrategyTyped<LobbySceneController>
	{
		#region Public methods
		public virtual void ApplyLoginState()
		{
			Controller.StateMachine.ApplyState<LobbyLoginState>();
		}

		public virtual void ApplyInitState()
		{
			Controller.StateMachine.ApplyState<LobbyInitState>();
		}

		public virtual void ApplyReadyState()
		{
			Controller.StateMachine.ApplyState<LobbyReadyState>();
		}
		#endregion
	}
}
