/*
 * Holds the two top card models and the remaining-cards model for the deck view. SetTopCards
 * builds the card models from domain cards, and GetTopCard removes and returns one card per call.
 */
using SyroLio.Core;
using PokerKO.Domain;

namespace PokerKO.UI.Game.Components
{
	public sealed class DeckModel : Observable
	{
		public readonly RemainingCardsModel RemainingCardsModel;

		public DeckModel(RemainingCardsModel remainingCardsModel)
		{
			RemainingCardsModel = remainingCardsModel;
		}
		
		public CardModel UserCard
		{
			get;
			private set;
		}

		public CardModel EnemyCard
		{
			get;
			private set;
		}

		public bool IsHiddenMode
		{
			get;
			set;
		}

		public CardModel GetTopCard()
		{
			// The enemy card is taken before the user card. With neither set, null is returned.
			var cardModel = EnemyCard ?? UserCard;
			if (EnemyCard != null)
			{
				EnemyCard = null;
			}
			else
			{
				UserCard = null;				
			}
			return cardModel;
		}

		public void SetTopCards(Card userCard, Card opponentCard)
		{
			UserCard = null == userCard ? null : GameFactory.CreateCardModel(userCard, true);
			EnemyCard = null == opponentCard ? null : GameFactory.CreateCardModel(opponentCard, false);
		}
	}
}
