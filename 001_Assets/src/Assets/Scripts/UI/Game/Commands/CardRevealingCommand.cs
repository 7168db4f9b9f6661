/*
 * Turns a card face up after a short delay. 0.3 seconds after start, the card in the params is
 * marked open, its model is flagged as changed and the command finishes.
 */
using SyroLio.Core;
using PokerKO.UI.Game.Components;
using UnityEngine;

namespace PokerKO.UI.Game.Commands
{
    public sealed class CardRevealingCommandParams
    {
        public readonly CardModel Card;
        public readonly Transform CardTransform;

        public CardRevealingCommandParams(CardModel card, Transform cardTransform)
        {
            Card = card;
            CardTransform = cardTransform;
        }
	}

    public sealed class CardRevealingCommand: StateCommand
    {
		private CardRevealingCommandParams _commandParams;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _commandParams = (CardRevealingCommandParams) args[0];
			ScheduleUpdate(0.3f);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            _commandParams.Card.Card.IsOpen = true;
            _commandParams.Card.SetChanged();

            FinishCommand(true);
        }
    }
}
