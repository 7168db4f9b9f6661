/*
 * Shows the end-of-match result window and applies the match's rewards to the player's profile. On
 * start it hides the in-game panels and asks the strategy to turn the GameOverMessage in args[0]
 * into a window model. It then opens either the tournament or the normal result overlay, chosen by
 * the match's game type. While this state is active it also listens for PokerApp.GameCreated, and
 * a new game refreshes the profile and loads the game scene with fresh match settings.
 * OnReleaseResources detaches that handler and unloads the pop-ups.
 */
using JetBrains.Annotations;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.UI.Components;
using PokerKO.UI.Game.Components;
using UnityEngine;

namespace PokerKO.UI.Game.States
{
    [PublicAPI]
    public class GameResultState : GameState
    {
        public GameResultState()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // Subscribed for the state's lifetime; both OnGameCreated and OnReleaseResources
            // remove it again.
            MonoSingleton<PokerApp>.Instance.GameCreated += OnGameCreated;
            // args[0] must be a GameOverMessage, or the direct cast throws.
            GameOverMessage gameOverMessage = (GameOverMessage) args[0];

            Controller.View.TopPanelInfo.Model = null;

            Controller.View.JokerController.gameObject.SetActive(false);
            Controller.View.TopPanelInfo.gameObject.SetActive(false);
            Controller.View.ChatPanel.gameObject.SetActive(false);
            Controller.View.PrizeController.gameObject.SetActive(false);
            Controller.View.RemainingCardsPanelController.gameObject.SetActive(false);
            Controller.View.UserCardPlayerController.FriendsStatsPanelController.gameObject.SetActive(false);
            Controller.View.EnemyCardPlayerController.FriendsStatsPanelController.gameObject.SetActive(false);

            GameResultWindowModel gameResultWindowModel = Controller.Strategy.FormGameResultModel(gameOverMessage);

            if (Controller.Model.MatchSettings.GameType.IsTournament())
            {
                MonoSingleton<PopUpController>.Instance
                    .CreateOverlayWindowWithModel<TournamentGameResultWindowController>(gameResultWindowModel);
            }
            else
            {
                MonoSingleton<PopUpController>.Instance
                    .CreateOverlayWindowWithModel<NormalGameResultWindowController>(gameResultWindowModel);
            }
            UpdateProfile(gameOverMessage);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            MonoSingleton<PokerApp>.Instance.GameCreated -= OnGameCreated;
            MonoSingleton<PopUpController>.Instance.UnloadPopUps();
        }

        /// <summary>
        /// Overrides the base handling without calling it, so a further game-over message while the
        /// result is shown only detaches the handler and does not switch state again.
        /// </summary>
        protected override void OnGameOver(GameOverMessage gameOverMessage)
        {
            MonoSingleton<PokerApp>.Instance.GameOver -= OnGameOver;
        }


        private void UpdateProfile(GameOverMessage gameOverMessage)
        {
            // Without person data the whole update is skipped, including the chip reward and
            // level-ups.
            if (gameOverMessage.Person == null)
            {
                return;
            }
            // Read before UpdateProfile overwrites the stats, so the loop below can tell how many
            // levels were gained.
            int previousLevel = Controller.Model.PlayerProfile.Stats.Level;
            Controller.Model.PlayerProfile.UpdateProfile(gameOverMessage.Person);
            
            // Zero balance is reported only for matches that had a buy-in, so a free match ending
            // at zero chips is not counted.
            if (Controller.Model.PlayerProfile.Stats.Chips == 0 && Controller.Model.MatchSettings.BuyIn > 0)
            {
                MonoSingleton<AmazonAnalyticsController>.Instance.ZeroBalance();
                MonoSingleton<FirebaseAnalyticsController>.Instance.ZeroBalance();
            }
            // The reward is added to PendingChips rather than to the profile, and SetChanged
            // notifies listeners of both models.
            AppModel.Instance.PendingChips += gameOverMessage.ChipReward;
            AppModel.Instance.SetChanged();
            Controller.Model.PlayerProfile.SetChanged();

            // Queues each newly reached level once; from 4 to 6 it enqueues 5 and 6, and an
            // unchanged or lower level queues nothing.
            for (int level = previousLevel + 1; level <= Controller.Model.PlayerProfile.Stats.Level; ++level)
            {
                AppModel.Instance.PendingLevelUps.Enqueue(level);
            }
        }

        private void OnGameCreated(GameCreatedMessage gameCreatedMessage)
        {
            AppModel.Instance.PlayerProfile.UpdateProfile(gameCreatedMessage.Player);
            AppModel.Instance.SetChanged();
            // Unsubscribes before loading, so only the first GameCreated message after the result
            // loads a game scene.
            MonoSingleton<PokerApp>.Instance.GameCreated -= OnGameCreated;
            UIManager.Load(typeof (GameSceneController), GameFactory.CreateMatchSettings(gameCreatedMessage));
        }
    }
}
