/*
 * Sets up the lobby scene when it starts. It handles the splash loader, registers the lobby's
 * pop-up window types with the shared PopUpController on the view's canvas, and then asks its
 * strategy for the login state. That state leads on through LobbyInitState to LobbyReadyState. The
 * two OnStart overloads differ only in the splash step. The one without arguments hides the
 * splash. The one with arguments takes a start time from args[0] and animates the splash over the
 * time the load took.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.UI.Components;
using PokerKO.UI.Submenus;
using PokerKO.UI.Lobby.Components;
using PokerKO.UI.Lobby.Components.TournamentScroll;
using PokerKO.UI.Lobby.Submenus;
using PokerKO.UI.Lobby.Submenus.TournamentSubMenu;
using PokerKO.UI.Lobby.States;
using System.Collections.Generic;
using PokerKO.Triggers;

namespace PokerKO.UI.Lobby
{
	[UISceneName( "Lobby" ), WaitForAppReadyTrigger]
	public sealed class LobbySceneController : UIPokerKOSceneController<LobbyStrategy>
	{
		#region Serialized fields
		
		/// <summary>
		/// Inspector-assigned scene references. The lobby states reach the buttons, panels and
		/// canvas through this.
		/// </summary>
		[SerializeField]
		internal LobbySceneView View;
		
		/// <summary>
		/// LobbyInitState replaces this with a model built from AppModel, so later states see that
		/// instance.
		/// </summary>
		[SerializeField]
		internal LobbySceneModel Model;
		#endregion
		
		#region MGController overrides
		protected override void OnStart()
		{
			base.OnStart();
			View.SplashLoading.gameObject.SetActive( false );
			MonoSingleton<PopUpController>.Instance.LoadPopUps( View.Canvas, new List<System.Type>
			{ 
				typeof(FacebookConnectWindowController),
				typeof(LobbyProfileSubMenu),
				typeof(PokerKO.UI.Submenus.LobbyStoreSubMenu),
				typeof(LobbyPlayWithFriendsSubMenu),
				typeof(LobbyFriendsSubMenu),
				typeof(LobbyInboxSubMenu),
				typeof(LobbyPlayNowSubMenu),
				typeof(LobbyTournamentSubMenu),
				typeof(HandRankInfoSubMenu),
				typeof(LobbySettingsSubMenu),
				typeof(VerificationWindowController),
				typeof(InformationWindowController),
				typeof(LoginWindowController),
			} );
			// Called after LoadPopUps so the pop-up types are registered before any state that the
			// login state leads to opens a window.
			Strategy.ApplyLoginState();
		}
		
		protected override void OnStart( object[] args )
		{
			base.OnStart( args );
			// args[0] must be a boxed float, or the unboxing cast throws. For example, a start
			// time of 12.0 read when Time.time is 15.5 gives 3.5 seconds of loading.
			var time = ( float )args[ 0 ];
			var sceneLoadingTime = Time.time - time;
			View.SplashLoading.StartPrefabsLoadingAnimation( sceneLoadingTime );
			MonoSingleton<PopUpController>.Instance.LoadPopUps( View.Canvas, new List<System.Type>
			{ 
				typeof(FacebookConnectWindowController),
				typeof(LobbyProfileSubMenu),
				typeof(PokerKO.UI.Submenus.LobbyStoreSubMenu),
				typeof(LobbyPlayWithFriendsSubMenu),
				typeof(LobbyFriendsSubMenu),
				typeof(LobbyInboxSubMenu),
				typeof(LobbyPlayNowSubMenu),
				typeof(LobbyTournamentSubMenu),
				typeof(HandRankInfoSubMenu),
				typeof(LobbySettingsSubMenu),
				typeof(VerificationWindowController),
				typeof(InformationWindowController),
				typeof(LoginWindowController),
			} );
			Strategy.ApplyLoginState();
		}
		#endregion
	}
}
