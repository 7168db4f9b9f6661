/*
 * Holds the serialized references to every part of the game table UI. The scene controller and its
 * states reach the buttons, card players, deck, panels and effect parents through these fields
 * instead of looking them up.
 */
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Atlas;

using PokerKO.UI.Components;
using PokerKO.UI.Game.CardPlayer;
using PokerKO.UI.Game.Components;

using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game
{
	internal class GameSceneView : MGComponent
	{
		[SerializeField]internal ExtendedButton SettingsSubMenu;
		[SerializeField]internal UserCardPlayerController UserCardPlayerController;
		[SerializeField]internal EnemyCardPlayerController EnemyCardPlayerController;
		[SerializeField]internal DeckController DeckController;
		[SerializeField]internal FadingUIController FadingUIController;
		[SerializeField]internal JokerPanelController JokerController;
		[SerializeField]internal GameTopInfoController TopPanelInfo;
		[SerializeField]internal GameObject ChatPanel;
		[SerializeField]internal PrizeController PrizeController;
		[SerializeField]internal ExtendedButton LobbyButton;
		[SerializeField]internal BettingController BettingController;
		[SerializeField]internal Canvas Canvas;
		[SerializeField]internal CanvasGroup SceneCanvasGroup;
		[SerializeField]internal Transform FlyingChipsParent;
		[SerializeField]internal Transform FlyingCardsParent;
		[SerializeField]internal GameSceneIncomingChallengeController GameSceneIncomingChallengeController;
		[SerializeField]internal NotificationController NotificationController;
		[SerializeField]internal Image TableBackground;
		[SerializeField]internal ExtendedImage DeckVisual;
		[SerializeField]internal PerfectVictoryController PerfectVictoryController;
		[SerializeField]internal RemainingCardsPanelController RemainingCardsPanelController;
		[SerializeField]internal SelectHandMessageController SelectHandMessageController;

		/// <summary>
		/// Built on first access and cached afterwards, so it holds the two controllers assigned at
		/// that moment. The user is at index 0 and the enemy at index 1, and that order lets
		/// callers loop over both players.
		/// </summary>
		CardPlayerController[] _cardPlayerControllers;
		internal CardPlayerController[] CardPlayerControllers
		{
			get
			{
				return _cardPlayerControllers ?? (_cardPlayerControllers = new CardPlayerController[] {
					UserCardPlayerController,
					EnemyCardPlayerController,
				});
			}
		}
	}
}
