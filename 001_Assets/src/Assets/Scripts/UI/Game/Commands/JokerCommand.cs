/*
 * Drives the joker button of the player's card view and the server round trip when a joker is
 * used. The button toggles joker mode by swapping its click listener between OnJokerEnabledClicked
 * and DisableJoker, and joker mode itself only turns on while the model has jokers left. When the
 * controller reports a chosen hand and card, the command sends a Joker request and waits for
 * JokerUsageApproved, which reveals the card and consumes the joker. In the game scene, faults
 * either reconnect, return to the lobby or restore the button.
 */
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.Joker;
using PokerKO.UI.Game.CardPlayer;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Lobby;

namespace PokerKO.UI.Game.Commands
{
    public sealed class JokerCommand : StateWithTypeCommand<EnemyCardPlayerController>
    {
        public JokerCommand() { }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // Initial state: a click on the button enables joker mode.
            Controller.JokerController.JokerButton.Button.PointerClick.AddListener(OnJokerEnabledClicked);
            Controller.JokerUsed += OnJokerUseInitiated;
        }

        protected override void OnReleaseResourcesWithModel()
        {
            base.OnReleaseResourcesWithModel();

            // Unsubscribed outside the null checks so a pending approval cannot reach a released
            // command.
            PokerApp.Instance.JokerUsageApproved -= OnJokerUsageApproved;

            if (null != Controller)
            {
                Controller.JokerUsed -= OnJokerUseInitiated;
                if (null != Controller.JokerController)
                {
                    DisableJoker();

                    if (null != Controller.JokerController.JokerButton)
                    {
                        Controller.JokerController.JokerButton.Button.PointerClick.RemoveAllListeners();
                    }
                }
            }
        }

        /// <summary>
        /// Leaves joker mode and rewires the button so the next click enables it again; clearing
        /// all listeners first keeps exactly one click handler attached.
        /// </summary>
        public void DisableJoker()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            Controller.JokerController.SetActive(false);
            Controller.SetJokerModeStatus(false);
            Controller.JokerController.JokerButton.Button.PointerClick.RemoveAllListeners();
            Controller.JokerController.JokerButton.Button.PointerClick.AddListener(OnJokerEnabledClicked);
        }

        private void OnJokerEnabledClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            Controller.JokerController.JokerButton.Button.PointerClick.RemoveAllListeners();
            Controller.JokerController.JokerButton.Button.PointerClick.AddListener(DisableJoker);
            Controller.JokerController.SetActive(true);

            // With zero jokers the joker panel still opens but joker mode stays off.
            if (Controller.JokerController.Model.Jokers > 0)
            {
                Controller.SetJokerModeStatus(true);
            }
        }

        private void OnJokerUseInitiated(int handIndex, int cardIndex)
        {
            DisableJoker();
            // DisableJoker has just re-added the enable listener; removing it leaves the button
            // dead until the server answers.
            Controller.JokerController.JokerButton.Button.PointerClick.RemoveAllListeners();
            PokerApp.Instance.Execute(OperationCode.Joker, new JokerMessage(handIndex, cardIndex)).
                AddResponder(new Responder<PokerRemoteCommand>(OnJokerSuccess, OnJokerFault));
            PokerApp.Instance.JokerUsageApproved += OnJokerUsageApproved;
        }

        private void OnJokerSuccess(PokerRemoteCommand obj) { }

        private void OnJokerFault(PokerRemoteCommand obj) 
        {
            // A missing response or InvalidGameId while still in the game scene means the
            // connection or the game is gone; any other fault in the game scene just re-enables
            // the button. Outside the game scene nothing is done.
            if (UIManager.CurrentSceneController is GameSceneController && (null == obj.Response || obj.Response.ReturnCode == PokerReturnCode.InvalidGameId))
            {
                if (null == obj.Response)
                {
                    PokerApp.Instance.Connect();
                }
                else
                {
                    UnityEngine.Debug.Log(string.Format("JokerCommand.OnJokerFault, response = {0}", JSonSerializer.Serialize(obj.Response, true)));
                    UIManager.Load(typeof(LobbySceneController));
                }
            }
            else if (UIManager.CurrentSceneController is GameSceneController)
            {
                PokerApp.Instance.JokerUsageApproved -= OnJokerUsageApproved;
                Controller.JokerController.JokerButton.Button.PointerClick.AddListener(OnJokerEnabledClicked);
            }
        }

        private void OnJokerUsageApproved(RevealedCard obj)
        {
            Controller.JokerController.JokerButton.Button.PointerClick.AddListener(OnJokerEnabledClicked);
            PokerApp.Instance.JokerUsageApproved -= OnJokerUsageApproved;
            GameService.ConsumeJoker();
            
            // Updates the existing card model in place with the revealed card, marks it open and
            // raises a change; the deck's remaining-cards model is also flagged as changed.
            CardModel temporaryCardModel = Controller.HandControllers[obj.HandIndex].Cards[obj.CardIndex].Model;
            temporaryCardModel.Card = obj.Card;
            temporaryCardModel.Card.IsOpen = true;
            temporaryCardModel.SetChanged();
            
            Controller.DeckController.Model.RemainingCardsModel.SetChanged();
            SoundManager.Instance.PlayEffect(SoundEffect.JokerUsed, false);
        }
    }
}
