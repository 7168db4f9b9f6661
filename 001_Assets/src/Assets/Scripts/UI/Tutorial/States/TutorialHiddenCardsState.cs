/*
 * Shows the hidden-cards message only when the active row is the last one, that is, when Index
 * equals MaxCardsInHand - 1, which is 4 for five cards per hand. It then also reports that
 * tutorial row to analytics and hides the select-hand message. On any earlier row it steps the
 * manager's index back by one and finishes at once.
 */
using SyroLio.Core;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.UI.Game;
using PokerKO.UI.Tutorial.Components;
using UnityEngine;

namespace PokerKO.UI.Tutorial.States
{
    public sealed class TutorialHiddenCardsState : TutorialState
    {
        private GameSceneController _gameSceneController = null;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // As in the other steps, args[1] must be the game scene controller, or the next line
            // throws.
            _gameSceneController = args[1] as GameSceneController;

            if (_gameSceneController.Model.ActiveRow.Index == AppConfig.GameConfig.MaxCardsInHand - 1)
            {
                MonoSingleton<AmazonAnalyticsController>.Instance.TutorialRowCompleted(4);
                MonoSingleton<FirebaseAnalyticsController>.Instance.TutorialRowCompleted(4);

                _gameSceneController.View.SelectHandMessageController.gameObject.SetActive(false);
                Controller.ShowCustomTutorialMessage<TutorialHiddenCardsMessageController>();
            }
            else
            {
                // Undoes one step of the manager's progress before finishing, so this step is not
                // counted as passed on an earlier row.
                Controller.CurrentStateIndex--;
                FinishCommand(true);
            }
        }
    }
}
