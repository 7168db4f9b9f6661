/*
 * Binds a Hand model to the on-screen card slots, hand button, joker overlay and win/lose effects.
 * Each model change recomputes whether the button is interactable, pushes the card models into
 * slot controllers and clears the unused slots. Button clicks and drag-drops both raise
 * HandSelected, with false for a click and true for a drop. Joker mode places an overlay on the
 * rightmost hidden card and raises JokerUsed with that slot index when pressed. Listeners are
 * attached in OnStart and removed in OnReleaseResources.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using SyroLio.UI;
using SyroLio.Core;

using PokerKO.UI.Game.Commands;
using PokerKO.UI.Components;


namespace PokerKO.UI.Game.Components{
	public sealed class HandController : MGComponentWithModel<Hand>, IDropHandler {
		#region Editor Properties

		[SerializeField]
		private ExtendedButton _button = null;

		public ExtendedButton HandButton
		{
			get {
				return _button;
			}
		}

		[SerializeField]
		private CardController[] _cards = new CardController[AppConfig.GameConfig.MaxCardsInHand];

		public CardController[] Cards
		{
			get{
				return _cards;
			}
		}

		[SerializeField]
		private Vector3[] _cardPositions=null;

		public Vector3[] CardPositions
		{
			get {
				return _cardPositions;
			}
		}

		[SerializeField]
		private GameObject _joker = null;

		[SerializeField]
		private ExtendedButton _jokerButton = null;

		[SerializeField]
		private Image _handGlow = null;

		[SerializeField]
		private HandRankController _handRankIndicator = null;

		public GameObject MouserOverGlow
		{
			get {
				return _mouserOverGlow;
			}
		}

		public HandRankController HandRankIndicator
		{
			get {
				return _handRankIndicator;
			}
		}

		[SerializeField]
		private GameObject _mouserOverGlow = null;

		[SerializeField]
		private Image _winningHandLine = null;

		[SerializeField]
		private GameObject _winningHandGameObject = null;

		[SerializeField]
		private GameObject _winParticles = null;

		#endregion


		#region Fields

		/// <summary>
		/// Slot index that SetJokerModeStatus chose for the overlay; JokerUsed reports it.
		/// </summary>
		private int _jokerIndex = 0;

		#endregion


		#region Events

		/// <summary>
		/// The int argument is the slot index of the card under the joker overlay.
		/// </summary>
		public event Action<HandController,int> JokerUsed;
		/// <summary>
		/// The bool is true when selection came from a drop and false when it came from a click.
		/// </summary>
		public event Action<HandController,bool> HandSelected;

		#endregion



		#region Unity Lifecycle

		protected override void OnStart()
		{
			base.OnStart ();

			_mouserOverGlow.SetActive (false);

			_button.PointerClick.AddListener(OnHandClicked);
			_button.PointerEnter.AddListener(OnPointerEnter);
			_button.PointerExit.AddListener(OnPointerExit);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources ();

			_button.PointerClick.RemoveAllListeners ();
			_button.PointerEnter.RemoveAllListeners ();
			_button.PointerExit.RemoveAllListeners ();

			if (null != _jokerButton) {
				_jokerButton.PointerClick.RemoveAllListeners ();
			}
		}

		protected override void OnModelChanged(Hand model)
		{
			if (!model.IsUserHand) {
				// An opponent hand can be picked only while it is the active elimination target,
				// no joker overlay is showing and it is not flagged non-interactable. Because this
				// reads _joker.activeSelf, SetJokerModeStatus calls SetChanged after toggling the
				// overlay so this is re-evaluated.
				_button.interactable = model.IsActiveElimination && !_joker.activeSelf && !model.IsNonInteractable;
			}
			else {
				_button.interactable = !model.IsNonInteractable;
			}


			for (int i = 0; i < model.Cards.Count; ++i) {
				// Writes the inactive state into each card model before handing it to its slot, so
				// blocked or eliminated hands render dimmed.
				model.Cards [i].IsInactive = (model.IsBlocked || model.IsEliminated);
				_cards [i].Model = model.Cards [i];
			}

			// Slots past the card count are emptied so cards from an earlier deal do not linger;
			// with 3 cards and a hand size of 5, slots 3 and 4 get a null model.
			for (int i = model.Cards.Count; i < AppConfig.GameConfig.MaxCardsInHand; ++i) {
				_cards [i].Model = null;
			}
		}

		#endregion



		#region Properties
		public void SetLoserHand()
		{
			_button.enabled = false;
			_handGlow.enabled = false;
		}

		public void SetWinnerHand()
		{
			// Plays the winning animation for the model's rank type, so Model.Rank must be set;
			// the button is disabled only once the command reports completion.
			this.gameObject.ExecuteOn<WinningHandAnimationCommand> (_winningHandGameObject, _winningHandLine, Model.Rank.Type)
				.AsyncToken.AddResponder(new Responder<SyroLio.Core.StateCommand> (OnWinningHandAnimationFinished));
			this._winParticles.SetActive (true);
		}

		public void SetJokerModeStatus(bool isEnabled)
		{
			// The overlay is always hidden and its listener cleared first, so repeated calls never
			// stack click handlers.
			_joker.SetActive (false);
			_jokerButton.PointerClick.RemoveAllListeners ();
			
			if (!isEnabled) {
				if (null != Model) {
					// Refreshing the model makes OnModelChanged recompute interactability now that
					// the overlay is hidden.
					Model.SetChanged ();
				}

				return;
			}

			CardController jokerCard = null;
			// Scans from the last slot backwards, so the rightmost slot whose card is hidden is
			// chosen. If no such card exists, the method returns with the overlay hidden and no
			// model refresh.
			for (int i = _cards.Length-1; i >= 0; --i) {
				if (null != _cards [i].Model && _cards [i].Model.IsHidden) {
					_jokerIndex = i;
					jokerCard = _cards [i];
					break;
				}
			}

			if (null == jokerCard) {
				return;
			}

			// Reparents the overlay onto the chosen card, centres it and moves it to the last
			// sibling so it draws above the card.
			_joker.transform.SetParent (jokerCard.transform, false);
			_joker.transform.localPosition = Vector3.zero;
			_joker.transform.SetAsLastSibling ();
	
			_joker.gameObject.SetActive (true);
			_jokerButton.PointerClick.AddListener(OnJokerClicked);

			// Triggers OnModelChanged, which makes an opponent hand's button non-interactable
			// while the overlay is active.
			Model.SetChanged ();
		}

		public int IsBetterHand(HandController other)
		{
			return Model.IsBetterHand (other.Model);
		}

		public CardController GetLastCard()
		{
			// With an empty hand LastCardIndex is -1, and this indexing would fail.
			return _cards [Model.LastCardIndex];
		}

		#endregion



		#region IDropHandler

		public void OnDrop(PointerEventData eventData)
		{
			_mouserOverGlow.SetActive (false);

			// The glow is cleared even when the drop is ignored for a non-interactable button.
			if (!_button.IsInteractable ()) {
				return;
			}

			ActionUtils.SafeInvoke(HandSelected, this, true);
		}

		#endregion



		#region Private Methods

		private void OnWinningHandAnimationFinished(StateCommand command)
		{
			_button.enabled = false;
		}

		private void OnPointerExit(PointerEventData eventData)
		{
			// The glow reacts only while something is being dragged, so plain hovering changes
			// nothing.
			if(null != eventData.pointerDrag)
			{
				_mouserOverGlow.SetActive(false);
			}
		}

		private void OnPointerEnter(PointerEventData eventData)
		{
			if(null != eventData.pointerDrag)
			{
				_mouserOverGlow.SetActive(true);
			}
		}

		private void OnHandClicked()
		{
			_mouserOverGlow.SetActive (false);
			ActionUtils.SafeInvoke(HandSelected, this, false);
		}

		private void OnJokerClicked()
		{
			// Removing the listener first means one activation raises JokerUsed once at most.
			_jokerButton.PointerClick.RemoveAllListeners ();
			ActionUtils.SafeInvoke (JokerUsed, this, _jokerIndex);
		}

		#endregion
	}
}
