/*
 * Chooses lobby states by player level. Level 0 gets the tutorial init state and the tutorial
 * initial ready state. Any higher level gets the base init state and the post-tutorial ready
 * state, which marks the tutorial finished.
 */
using PokerKO.UI.Lobby;

namespace PokerKO.UI.Tutorial.Lobby
{
    public sealed class TutoriaLobbyStrategy : LobbyStrategy
    {
        public override void ApplyInitState()
        {
            if (AppModel.Instance.PlayerProfile.Stats.Level == 0)
            {
                Controller.StateMachine.ApplyState<States.TutorialLobbyInitState>();    
            }
            else
            {
                base.ApplyInitState();
            }

        }

        public override void ApplyReadyState()
        {
            if (AppModel.Instance.PlayerProfile.Stats.Level == 0)
            {
                Controller.StateMachine.ApplyState<States.TutorialLobbyInitialReadyState>();
            }
            else
            {
                // This branch replaces the base ready state for every player above level 0.
                Controller.StateMachine.ApplyState<States.TutorialLobbyPostReadyState>();
            }

        }
    }
}
