/*
 * Shows the deck and the two face-up top cards, driven by a DeckModel. SetTopCards and GetTopCard
 * first change the model and mark it changed, then start FlyCardCommand animations between the
 * deck, user and enemy mount points. OnModelChanged pushes the model's card models into the two
 * card views. The remaining-cards panel gets its own model when a deck model is applied.
 */
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.UI.Game.Commands;
using UnityEngine;

namespace PokerKO.UI.Game.Components
{
	public sealed class DeckController : MGComponentWithModel<DeckModel>
	{
		#region Unity Scene variables
		[SerializeField] private Transform _deckMountPoint;
		[SerializeField] private Transform _userTopCardMountPoint;
		[SerializeField] private Transform _enemyTopCardMountPoint;
		[SerializeField] private CardController _userCard;
		[SerializeField] private CardController _enemyCard;
		[SerializeField] private RemainingCardsPanelController _remainingCardsPanelController;
		[SerializeField] private DraggableDeckCard _draggableDeckCard;
		#endregion

		public Transform DeckMountPoint
		{
			get { return _deckMountPoint; }	
		}

		public Transform UserTopCardMountPoint
		{
			get { return _userTopCardMountPoint; }	
		}

		public Transform EnemyTopCardMountPoint
		{
			get { return _enemyTopCardMountPoint; }	
		}

		#region MGComponent overrides

		protected override void OnApplyModel(DeckModel model)
		{
			base.OnApplyModel(model);

			// A null model skips the panel assignment, and the panel keeps whatever model it had
			// before.
			if (null == model)
			{
				return;
			}
			
			_remainingCardsPanelController.Model = model.RemainingCardsModel;
		}

		#endregion

		#region MGComponentWithModel<DeckModel> overrides

		protected override void OnModelChanged(DeckModel model)
		{
			_userCard.Model = model.UserCard;
			_enemyCard.Model = model.EnemyCard;
		}

		#endregion

		public void SetActiveDraggableCard(bool isEnabled)
		{
			_draggableDeckCard.SetActiveDraggableCard(isEnabled);
		}

		public FlyCardCommand ExecuteFlyDrawCardCommand(Transform target, Transform finishPoint)
		{
			return MonoCommand.ExecuteOn<FlyCardCommand>(gameObject, new FlyCardCommandParams(target, _deckMountPoint, finishPoint));
		}

		public FlyCardCommand ExecuteFlyCardCommand(FlyCardCommandParams commandParams)
		{
			return MonoCommand.ExecuteOn<FlyCardCommand>(gameObject, commandParams);
		}

		/// <summary>
		/// Exactly one branch runs. A missing user card flies only the enemy card from the deck,
		/// and a missing opponent card flies only the user card. With both present, each card flies
		/// to its own mount point.
		/// </summary>
		public void SetTopCards(Card userCard, Card opponentCard)
		{
			Model.SetTopCards(userCard, opponentCard);
			Model.SetChanged();
			if (null == userCard)
			{
				ExecuteFlyCardCommand(new FlyCardCommandParams(_enemyCard.transform, DeckMountPoint, EnemyTopCardMountPoint));
			}
			else if (null == opponentCard)
			{
				ExecuteFlyCardCommand(new FlyCardCommandParams(_userCard.transform, DeckMountPoint, EnemyTopCardMountPoint));
			}
			else
			{
				ExecuteFlyCardCommand(new FlyCardCommandParams(_userCard.transform, DeckMountPoint, UserTopCardMountPoint));
				ExecuteFlyCardCommand(new FlyCardCommandParams(_enemyCard.transform, DeckMountPoint, EnemyTopCardMountPoint));
			}
		}

		public void Hide()
		{
			_userCard.Model = null;
			_enemyCard.Model = null;
		}

		/// <summary>
		/// The model hands out the enemy card first. Example: with both cards shown, the first call
		/// returns the enemy card, and because the user card remains, it flies from the user mount
		/// to the enemy mount. The second call returns the user card and starts no animation.
		/// </summary>
		public CardModel GetTopCard()
		{
			var cardModel = Model.GetTopCard();
			Model.SetChanged();
			if (Model.UserCard != null)
			{
				ExecuteFlyCardCommand(new FlyCardCommandParams(_userCard.transform, UserTopCardMountPoint, EnemyTopCardMountPoint));
			}
			return cardModel;
		}

		public void LogUsedCard(CardModel card)
		{
			Model.RemainingCardsModel.AddCardToTable(card);
			Model.RemainingCardsModel.SetChanged();
		}
	}
}
