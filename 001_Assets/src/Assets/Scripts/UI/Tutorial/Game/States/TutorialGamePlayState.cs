/*
 * On each turn message, after the regular handling, hides the select-hand message. Only when it is
 * the user's turn does it advance the tutorial manager to its next step.
 */
using SyroLio.Core;
using PokerKO.Net.Messages.Turn;
using PokerKO.UI.Game.States;

namespace PokerKO.UI.Tutorial.Game.States
{
    public sealed class TutorialGamePlayState : GamePlayState
    {
        protected override void OnPlayerTurn(TurnWaitMessage waitForPlayerTurnData)
        {
            base.OnPlayerTurn(waitForPlayerTurnData);

            // The message is hidden for both players' turns. The next tutorial step shows its own
            // message when it starts.
            Controller.View.SelectHandMessageController.gameObject.SetActive(false);

            if (!waitForPlayerTurnData.IsUserTurn)
                return;
            
            MonoSingleton<TutorialManager>.Instance.ApplyNextTutorialState(Controller);
        }
    }
}
