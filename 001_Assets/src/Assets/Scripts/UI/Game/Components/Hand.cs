/*
 * Holds one player's cards as CardModel entries, plus flags that other code reads to gate
 * interaction and display. AddCard appends cards up to the configured hand size, and when a card
 * fills the hand it builds a HandRank from the underlying Card values. ClearHand resets both the
 * cards and the rank. AddCardsFromHand rebuilds this hand from another through AddCard, so the
 * same size and blocked checks apply to copied cards. Comparison goes to HandRank unless either
 * hand is eliminated.
 */
using System;
using System.Linq;

using PokerKO.Domain;
using System.Collections.Generic;

using SyroLio.Core;


namespace PokerKO.UI.Game.Components {
	public sealed class Hand : Observable
	{
		public readonly List<CardModel> Cards;
		public readonly bool IsUserHand;

		public Hand(bool isUserHand)
		{
			this.Cards = new List<CardModel>();
			this.IsUserHand = isUserHand;
		}



		#region Public Properties

		public int LastCardIndex {
			get {
				// Gives -1 for an empty hand, so callers that index with it need at least one
				// card.
				return Cards.Count - 1;
			}
		}

		public bool IsBlocked{get;set;}
		public bool IsNonInteractable{get;set;}
		public bool IsEliminated{get;set;}
		public bool IsActiveElimination{ get;set; }

		public HandRank Rank {
			get;
			private set;
		}

		public bool IsCompleted {
			get {
				// True only at exactly the configured count; AddCard never lets the count pass it.
				return AppConfig.GameConfig.MaxCardsInHand == this.Cards.Count;
			}
		}

		#endregion



		#region Public Methods

		public bool ContainsCard(Card card) {
			return null != card && Cards.Any (c => c.Card.IsEqualTo (card));
		}

		/// <summary>
		/// The size check runs before the blocked check, so a full hand that is also blocked logs
		/// only the size error; rejected cards are logged and dropped, never thrown.
		/// </summary>
		public void AddCard(CardModel card) {
			if (IsCompleted) {
				MonoLog.LogException (MonoLogChannel.Exceptions, new Exception ("HandSizeExceeded"), "Trying to put more cards in hand than allowed by Hand Size");
				return;
			} else if (IsBlocked) {
				MonoLog.LogException (MonoLogChannel.Exceptions, new Exception ("HandBlocked"), "Trying to add cards to a blocked hand");
				return;
			}

			Cards.Add (card);

			// Rank is rebuilt only when this card fills the hand; a partial hand keeps the
			// previous Rank, which is null after ClearHand.
			if (IsCompleted) {
				Rank = new HandRank (Cards.Select (c => c.Card).ToList ());
			}
		}

		public void AddCardsFromHand(Hand other)
		{
			ClearHand ();

			for (int i = 0; i < other.Cards.Count; ++i) {
				AddCard (other.Cards [i]);
			}
		}


		public void ClearHand() {
			Cards.Clear ();
			Rank = null;
		}

		/// <summary>
		/// Returns 0 when either hand is eliminated; otherwise it returns the sign of
		/// HandRank.CompareTo. This hand's Rank must already be set, or the call throws
		/// NullReferenceException.
		/// </summary>
		public int IsBetterHand(Hand other)
		{
			if(other.IsEliminated || IsEliminated){
				return 0;
			}

			return Rank.CompareTo(other.Rank);
		}

		/// <summary>
		/// Recomputes the rank for a completed hand and leaves Rank untouched while the hand is
		/// short of cards.
		/// </summary>
		public void UpdateRank()
		{
			if (this.IsCompleted) {
				this.Rank = new HandRank (this.Cards.Select (c => c.Card).ToList ());
			}
		}

		#endregion
	}
}
