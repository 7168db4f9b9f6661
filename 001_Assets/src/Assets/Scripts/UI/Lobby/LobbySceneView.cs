/*
 * Holds inspector references to the lobby's UI parts. LobbyReadyState adds click listeners to the
 * buttons and assigns models to the counter, bonus, friends, challenge and tournament controllers,
 * then clears them on release. The scene controller and states use Canvas as the parent for
 * pop-ups. The splash is hidden at several points in the flow.
 */
using UnityEngine;
using SyroLio.UI;
using PokerKO.UI.Components;
using PokerKO.UI.Lobby.Components;
using PokerKO.UI.Lobby.Components.TournamentScroll;
using PokerKO.UI.Lobby.Components.HourlyBonus;
using PokerKO.UI.Components.SplashLoading;

namespace PokerKO.UI.Lobby
{
	internal class LobbySceneView : MGComponent
	{
		#region Serialized fields
		[SerializeField]
		internal LobbyTopInfoController TopPanelInfo;
		
		[SerializeField]
		internal TextedButton InboxSubMenu;
		
		[SerializeField]
		internal ExtendedButton ProfileSubMenu;
		
		[SerializeField]
		internal ExtendedButton SettingsSubMenu;
		
		[SerializeField]
		internal TextedButton PlayNowSubMenu;
		
		[SerializeField]
		internal TextedButton FriendsSubMenu;
		
		[SerializeField]
		internal TextedButton PlayWithFriendsSubMenu;
		
		[SerializeField]
		internal InboxCounterController InboxCounter;
		
		[SerializeField]
		internal HourlyBonusController HourlyBonusController;
		
		[SerializeField]
		internal FriendOnlineController FriendOnlineController;

		[SerializeField]
		internal LobbySceneIncomingChallengeController LobbySceneIncomingChallengeController;
		
		[SerializeField]
		internal NotificationController NotificationController;

		[SerializeField]
		internal TournamentScrollController TournamentScrollController;

		/// <summary>
		/// Besides parenting pop-ups, its scaleFactor sets the event system's drag threshold in
		/// LobbyReadyState.
		/// </summary>
		[SerializeField]
		internal Canvas Canvas;

		[SerializeField]
		internal UnityEngine.UI.Text TournamentText;
		
		/// <summary>
		/// Hidden by the argumentless controller start, by LobbyInitState, and by LobbyLoginState's
		/// scheduled update.
		/// </summary>
		[SerializeField]
		internal SplashLoadingController SplashLoading;
		#endregion
	}
}
