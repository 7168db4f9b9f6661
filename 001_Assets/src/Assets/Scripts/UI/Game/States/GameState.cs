/*
 * Base for game-scene states, wiring the chat, game-over and settings-button handlers. OnStart
 * hides the wrong-hand message and subscribes to these; OnReleaseResources removes them, so
 * subclasses must call both base methods. The default game-over handling unsubscribes first, so
 * each state handles one game-over. It then applies a plain StateCommand state and branches three
 * ways. An enemy forfeit shows an information pop-up and applies the result once it closes. A
 * normal end goes to the showdown, and the player's own forfeit goes straight to the result.
 */
using SyroLio.Core;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.Chat;
using PokerKO.UI.Components;

namespace PokerKO.UI.Game.States
{
    public abstract class GameState : UIPokerKOState<GameSceneController>
    {
        private InformationWindowController _informationWindow;
        /// <summary>
        /// Kept from the enemy-forfeit branch until the pop-up closes and the result state needs
        /// it.
        /// </summary>
        private GameOverMessage _gameOverMessage;
        
        protected GameState()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            
            Controller.Strategy.HideWrongHandMessage();
            
            MonoSingleton<PokerApp>.Instance.GameChatMessageReceived += OnGameChatMessageReceived;
            MonoSingleton<PokerApp>.Instance.GameOver += OnGameOver;
            Controller.View.SettingsSubMenu.PointerClick.AddListener(OnSettingsSubMenuSelected);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            MonoSingleton<PokerApp>.Instance.GameChatMessageReceived -= OnGameChatMessageReceived;
            MonoSingleton<PokerApp>.Instance.GameOver -= OnGameOver;
            // RemoveAllListeners clears every listener on the settings click, not only the one
            // added in OnStart.
            Controller.View.SettingsSubMenu.PointerClick.RemoveAllListeners();

            // Only set when the enemy-forfeit pop-up was opened; otherwise there is nothing to
            // detach.
            if (null != _informationWindow)
            {
                _informationWindow.Closed -= OnEnemyForfeitWindowClosed;
            }
        }
        
        
        
        protected virtual void OnGameOver(GameOverMessage gameOverMessage)
        {
            MonoSingleton<PokerApp>.Instance.GameOver -= OnGameOver;
            // Applies a plain StateCommand state before branching, so the state machine leaves the
            // current game state first.
            Controller.StateMachine.ApplyState<StateCommand>();
            
            // An enemy forfeit is checked first, and the own-forfeit branch is reached only when
            // neither earlier condition holds.
            if (gameOverMessage.IsEnemyForfeit)
            {
                _gameOverMessage = gameOverMessage;
                _informationWindow = MonoSingleton<PopUpController>.Instance.CreatePopUp<InformationWindowController>(new object[]
                {
                    new InformationWindowControllerParams(
                        AppConfig.TextsConfig.Config.GameSceneStrings.OpponentDisconnectTitle,
                        AppConfig.TextsConfig.Config.GameSceneStrings.OpponentDisconnectText,
                        true)
                });
                _informationWindow.Closed += OnEnemyForfeitWindowClosed;
            }
            else if (!gameOverMessage.IsForfeit)
            {
                Controller.Strategy.ApplyShowDownState(gameOverMessage);
            }
            else
            {
                Controller.Strategy.ApplyResultState(gameOverMessage);
            }
        }

        private void OnGameChatMessageReceived(GameChatMessage gameChatMessage)
        {
            Controller.View.EnemyCardPlayerController.ShowChatMessage(gameChatMessage);
        }

        private void OnSettingsSubMenuSelected()
        {
            MonoSingleton<PopUpController>.Instance.CreateSettingsWindow(Controller.View.Canvas, false, false);
        }

        private void OnEnemyForfeitWindowClosed(PopUpWindowController window)
        {
            // Detaches itself, so the result is applied only once for this window.
            window.Closed -= OnEnemyForfeitWindowClosed;
            Controller.Strategy.ApplyResultState(_gameOverMessage);
        }
    }
}
