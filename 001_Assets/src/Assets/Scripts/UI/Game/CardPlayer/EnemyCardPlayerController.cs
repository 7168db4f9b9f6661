/*
 * Drives the opponent's side of the table. It supplies opponent-worded helper texts, plays the
 * opponent card sound before the base deal, and relays joker picks. Joker mode is switched per
 * hand, and while it is on, each hand's JokerUsed event is re-raised as this controller's
 * JokerUsed with the hand's index. A JokerCommand is started in OnStart and stopped through
 * DisableJoker.
 */
using System;
using System.Linq;
using PokerKO.Net.Messages.Turn;
using PokerKO.UI.Game.Commands;
using PokerKO.UI.Game.Components;
using UnityEngine;

namespace PokerKO.UI.Game.CardPlayer
{
	public sealed class EnemyCardPlayerController: CardPlayerController
	{
        /// <summary>
        /// Raised with the hand's position in HandControllers and the card index. It fires only for
        /// hands whose joker mode is on.
        /// </summary>
        public event Action<int,int> JokerUsed;

        [SerializeField]
        internal JokerPanelController JokerController;

	    private JokerCommand _jokerCommand;

		protected override string HelperBetTextFormat
		{
			get { return AppConfig.TextsConfig.Config.GameSceneStrings.YourOpponentBets; }
		}

		protected override string HelperCheckTextFormat
		{
			get { return AppConfig.TextsConfig.Config.GameSceneStrings.YourOpponentChecked; }
		}

		protected override string HelperCallTextFormat
		{
			get { return AppConfig.TextsConfig.Config.GameSceneStrings.YourOpponentCalled; }
		}

		protected override string HelperRaiseTextFormat
		{
			get { return AppConfig.TextsConfig.Config.GameSceneStrings.YourOpponentRaised; }
		}

		protected override string HelperFoldTextFormat
		{
			get { return AppConfig.TextsConfig.Config.GameSceneStrings.YourOpponentFolded; }
		}

		protected override void OnStart()
		{
			base.OnStart();
            // Kept so that DisableJoker can stop it. It stays null until OnStart runs, which is
            // why DisableJoker checks for null.
            _jokerCommand = StateMachine.Execute<JokerCommand>(this);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
		    // Unhooks the joker handler so that released hands stop calling back into this
		    // controller. Null slots are skipped.
		    foreach (var handController in HandControllers.Where(h => null != h))
		    {
                handController.JokerUsed -= OnJokerUsed;
            }
		}

		public override SyroLio.Core.StateCommand DealHandTurnCard(GameSceneController sceneController, HandController hand, CardModel card)
		{
			SoundManager.Instance.PlayEffect(SoundEffect.OpponentCardPut);
			return base.DealHandTurnCard(sceneController, hand, card);
		}

	    public void DisableJoker()
	    {
			SetJokerModeStatus(false);
            JokerController.SetActive(false);
			if (null != _jokerCommand)
			{
				_jokerCommand.DisableJoker();
			}
	    }

	    public void SetJokerModeStatus(bool isEnabled)
	    {
			foreach(var hand in HandControllers)
			{
				hand.SetJokerModeStatus(isEnabled);

				if (isEnabled)
				{
                    // Removing before adding leaves a single subscription per hand, even if joker
                    // mode is enabled twice in a row.
                    hand.JokerUsed -= OnJokerUsed;
				    hand.JokerUsed += OnJokerUsed;
				}
				else
				{
				    hand.JokerUsed -= OnJokerUsed;
				}
			}
	    }

		public SyroLio.Core.StateCommand ExecuteTimedCardPlayerTurnCommand(UpcomingStateType opponentStateType, int remainingDuration)
		{
		    return StateMachine.Execute<OpponentPlayerTurnCommand>(this, opponentStateType, remainingDuration);
		}

        public void OnJokerUsed(HandController hand, int cardIndex)
	    {
            // The hand controller is turned into its position in HandControllers, so listeners get
            // an index.
            ActionUtils.SafeInvoke(JokerUsed, ArrayUtils.IndexOf(HandControllers, hand), cardIndex);
	    }
	}
}
