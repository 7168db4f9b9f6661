/*
 * The interactive lobby. On start it sets the drag threshold, adds handlers to every button and to
 * the tournament scroll, binds AppModel data to the view's controllers, fills localized labels,
 * and registers the Android back handler. It then either prompts a Facebook connect or loads
 * friends and email, and credits any pending chips. Each handler plays a tap sound and opens a
 * pop-up. It goes to the store instead when chips are below the needed stake or buy-in. Release
 * removes the handlers and unloads the pop-ups the scene controller loaded.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.UI.Commands;
using PokerKO.UI.Components;
using PokerKO.UI.Game;
using PokerKO.UI.Lobby.Components;
using PokerKO.UI.Lobby.Components.HourlyBonus;
using PokerKO.UI.Lobby.Submenus;
using PokerKO.UI.Lobby.Components.TournamentScroll;
using PokerKO.UI.Lobby.Submenus.TournamentSubMenu;
using PokerKO.UI.Submenus;

namespace PokerKO.UI.Lobby.States
{
	public class LobbyReadyState : LobbyState
	{
		#region Private fields
		/// <summary>
		/// Non-null while the quit confirmation is open, which stops a second one from opening.
		/// </summary>
		private VerificationWindowController _exitGameVerificationWindow;
		/// <summary>
		/// The last store pop-up opened, kept so that release can detach OnStoreClosed.
		/// </summary>
		private LobbyStoreSubMenu _storeSubmenu;
		#endregion

		#region MGState overrides
		protected override void OnStart( object[] args )
		{
			base.OnStart( args );
			if( EventSystem.current != null )
				EventSystem.current.pixelDragThreshold = Mathf.CeilToInt( Controller.View.Canvas.scaleFactor * 20f );
			Controller.View.InboxSubMenu.Button.PointerClick.AddListener( OnInboxSubmenuSelected );
			Controller.View.ProfileSubMenu.PointerClick.AddListener( OnProfileSubmenuSelected );
			Controller.View.SettingsSubMenu.PointerClick.AddListener( OnSettingsSubMenuSelected );
			Controller.View.PlayNowSubMenu.Button.PointerClick.AddListener( OnPlayNowSubMenuSelected );
			Controller.View.FriendsSubMenu.Button.PointerClick.AddListener( OnFriendsSubMenuSelected );
			Controller.View.PlayWithFriendsSubMenu.Button.PointerClick.AddListener( OnPlayWithFriendsSubMenuSelected );
			Controller.View.TopPanelInfo.StoreButtonClicked += OnStoreSubMenuSelected;
			Controller.View.InboxCounter.Model = AppModel.Instance.InboxCounter;
			Controller.View.HourlyBonusController.Model = AppModel.Instance.HourlyBonusData;
			Controller.View.FriendOnlineController.Model = AppModel.Instance.OnlineUsers;
			// Challenges are accepted while the lobby is ready, and the challenge controller gets
			// the same model.
			AppModel.Instance.IncomingChallenges.CanAcceptChallenges = true;
			Controller.View.LobbySceneIncomingChallengeController.Model = AppModel.Instance.IncomingChallenges;
			Controller.View.TournamentScrollController.Model = Controller.Model.Player;
			Controller.View.TournamentScrollController.TournamentSelected +=OnTournamentSelected;
			Controller.View.InboxSubMenu.Text.text = AppConfig.TextsConfig.Config.LobbySceneStrings.Inbox;
			Controller.View.PlayNowSubMenu.Text.text = AppConfig.TextsConfig.Config.LobbySceneStrings.Quickplay;
			Controller.View.FriendsSubMenu.Text.text = AppConfig.TextsConfig.Config.LobbySceneStrings.Friends;
			Controller.View.PlayWithFriendsSubMenu.Text.text = AppConfig.TextsConfig.Config.LobbySceneStrings.PlayWithFriends;
			Controller.View.TournamentText.text = AppConfig.TextsConfig.Config.LobbySceneStrings.Tournament;
			MonoSingleton<AndroidBackButtonController>.Instance.AddHandler( OnQuitButtonHeld );

            // The connect prompt appears only when the player is not logged in and has finished
            // the tutorial. Every other case loads friends, including a player who is not logged
            // in during the tutorial. The email is loaded as well when AppModel has none.
            if (!Controller.Model.GameSettings.IsLoggedIn && AppModel.Instance.TutorialFinished )
			{
				// Not logged in
				MonoSingleton<PopUpController>.Instance.CreateFBConnectWindow();
			}
			else
			{
				MonoCommand.ExecuteOn<LoadFacebookFriendsCommand>( gameObject );
				if( string.IsNullOrEmpty( AppModel.Instance.Email ) )
				{
					MonoCommand.ExecuteOn<LoadFacebookEmailCommand>( gameObject );
				}
			}
			// Pending chips go to ConsumeChips and play the top panel animation. They are then
			// zeroed and AppModel is marked changed, so they are not applied twice. For example,
			// 500 pending chips animate +500 and leave PendingChips at 0.
			if (AppModel.Instance.PendingChips > 0)
			{
				Controller.Model.Player.ConsumeChips(AppModel.Instance.PendingChips);
				Controller.View.TopPanelInfo.WalletBalanceIncreaseAnimation(AppModel.Instance.PendingChips, AppConfig.GameConfig.PendingChipsAnimationDuration);
				AppModel.Instance.PendingChips = 0;
				AppModel.Instance.SetChanged();
			}
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			// RemoveAllListeners clears every listener on these buttons, not only the ones added
			// here.
			Controller.View.InboxSubMenu.Button.PointerClick.RemoveAllListeners();
			Controller.View.ProfileSubMenu.PointerClick.RemoveAllListeners();
			Controller.View.SettingsSubMenu.PointerClick.RemoveAllListeners();
			Controller.View.PlayNowSubMenu.Button.PointerClick.RemoveAllListeners();
			Controller.View.FriendsSubMenu.Button.PointerClick.RemoveAllListeners();
			Controller.View.PlayWithFriendsSubMenu.Button.PointerClick.RemoveAllListeners();
			Controller.View.TopPanelInfo.StoreButtonClicked -= OnStoreSubMenuSelected;
			Controller.View.TournamentScrollController.TournamentSelected -= OnTournamentSelected;
			// The tournament scroll is unbound as well as having its handler removed.
			Controller.View.TournamentScrollController.Model = null;
			MonoSingleton<AndroidBackButtonController>.Instance.RemoveHandler( OnQuitButtonHeld );
			if( null != _exitGameVerificationWindow )
			{
				_exitGameVerificationWindow.Closed -= OnForfeitWindowClosed;
			}
			if( null != _storeSubmenu )
			{
				_storeSubmenu.Closed -= OnStoreClosed;
			}
            // Unloads the pop-up types loaded in the scene controller's OnStart.
            MonoSingleton<PopUpController>.Instance.UnloadPopUps();
		}
		#endregion

		#region Protected methods
		
		protected virtual void OnPlayNowSubMenuSelected()
		{
			MonoSingleton<SoundManager>.Instance.PlayEffect( SoundEffect.ButtonTap, true );
			// AvailableStakes[0] is treated as the lowest stake, and an empty list throws here.
			// With a stake of 1000 and 800 chips the store opens. Equal values open play-now.
			var cheapestStake = Controller.Model.Player.StakeInfo.AvailableStakes[0];
			if( cheapestStake > Controller.Model.Player.Stats.Chips )
			{
				OnStoreSubMenuSelected();
			}
			else
			{
				MonoSingleton<PopUpController>.Instance.CreateOverlayWindowWithModel<LobbyPlayNowSubMenu>( GameFactory.CreateLobbyPlayNowSubMenuModel( true ) );
			}
		}
		#endregion
		#region Event listeners
		private void OnQuitButtonHeld()
		{
			// Repeated back presses while the window is open are ignored.
			if( null != _exitGameVerificationWindow )
				return;
			_exitGameVerificationWindow = MonoSingleton<PopUpController>.Instance.CreateSubOverlayWindow<VerificationWindowController>( Controller.View.Canvas, new VerificationWindowParams( AppConfig.TextsConfig.Config.LobbySceneStrings.QuitGameWindowTitle,
                                                                                                                                            AppConfig.TextsConfig.Config.LobbySceneStrings.QuitGameWindowDescription,
                                                                                                                                            AppConfig.TextsConfig.Config.LobbySceneStrings.QuitGameWindowOkButton,
                                                                                                                                            AppConfig.TextsConfig.Config.LobbySceneStrings.QuitGameWindowCancelButton ) );
			_exitGameVerificationWindow.Closed += OnForfeitWindowClosed;
		}

		private void OnForfeitWindowClosed( PopUpWindowController obj )
		{
			obj.Closed -= OnForfeitWindowClosed;
			// Confirming quits the app. Cancelling clears the field so the back button can open
			// the window again.
			if( _exitGameVerificationWindow.Result.IsConfirmed )
			{
				Application.Quit();
			}
			else
			{
				_exitGameVerificationWindow = null;
			}
		}

		private void OnInboxSubmenuSelected()
		{
			MonoSingleton<SoundManager>.Instance.PlayEffect( SoundEffect.ButtonTap, true );
			MonoSingleton<PopUpController>.Instance.CreateOverlayWindowWithModel<LobbyInboxSubMenu>( GameFactory.CreateLobbyInboxSubMenuModel() );
		}

		private void OnProfileSubmenuSelected()
		{
			MonoSingleton<SoundManager>.Instance.PlayEffect( SoundEffect.ButtonTap, true );
			MonoSingleton<PopUpController>.Instance.CreateOverlayWindowWithModel<LobbyProfileSubMenu>( AppModel.Instance.PlayerProfile );
		}

		private void OnStoreSubMenuSelected()
		{
			MonoSingleton<SoundManager>.Instance.PlayEffect( SoundEffect.ButtonTap, true );
			_storeSubmenu = MonoSingleton<PopUpController>.Instance.CreateOverlayWindow<LobbyStoreSubMenu>();
			_storeSubmenu.Closed += OnStoreClosed;
		}

		private void OnStoreClosed( PopUpWindowController popupWindow )
		{
			popupWindow.Closed -= OnStoreClosed;
			// Same crediting as in OnStart, so chips bought in the store appear when it closes,
			// with an added collect sound.
			if (AppModel.Instance.PendingChips > 0)
			{
				Controller.Model.Player.ConsumeChips(AppModel.Instance.PendingChips);
				Controller.View.TopPanelInfo.WalletBalanceIncreaseAnimation(AppModel.Instance.PendingChips, AppConfig.GameConfig.PendingChipsAnimationDuration);
				AppModel.Instance.PendingChips = 0;
				AppModel.Instance.SetChanged();
				MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.HourlyBonusCollectInProgress, false);
			}
		}

		private void OnFriendsSubMenuSelected()
		{
			MonoSingleton<SoundManager>.Instance.PlayEffect( SoundEffect.ButtonTap, true );
			// Friend features need a login. Without one, the Facebook connect window opens
			// instead.
			if( !Controller.Model.GameSettings.IsLoggedIn )
			{
				MonoSingleton<PopUpController>.Instance.CreateFBConnectWindow();
			}
			else
			{
				MonoSingleton<PopUpController>.Instance.CreateOverlayWindowWithModel<LobbyFriendsSubMenu>( GameFactory.CreateLobbyFriendsSubMenuModel( true ) );
			}
		}

		private void OnPlayWithFriendsSubMenuSelected()
		{
			MonoSingleton<SoundManager>.Instance.PlayEffect( SoundEffect.ButtonTap, true );
			// Same login gate as the friends menu.
			if( !Controller.Model.GameSettings.IsLoggedIn )
			{
				MonoSingleton<PopUpController>.Instance.CreateFBConnectWindow();
			}
			else
			{
				MonoSingleton<PopUpController>.Instance.CreateOverlayWindowWithModel<LobbyPlayWithFriendsSubMenu>( GameFactory.CreateLobbyPlayWithFriendsSubMenuModel() );
			}
		}

		private void OnTournamentSelected( GameType obj )
		{
			MonoSingleton<SoundManager>.Instance.PlayEffect( SoundEffect.ButtonTap, true );

			// With a buy-in of 2000 and 1500 chips the store opens instead. A buy-in equal to the
			// chips opens the tournament menu.
			if( AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[ obj ].BuyIn > Controller.Model.Player.Stats.Chips)
			{
				OnStoreSubMenuSelected();
			}
			else
			{
				MonoSingleton<PopUpController>.Instance.CreateOverlayWindowWithModel<LobbyTournamentSubMenu>( GameFactory.CreateLobbyTournamentSubMenuModel( obj ) );
			}
		}
		private void OnSettingsSubMenuSelected()
		{
			MonoSingleton<SoundManager>.Instance.PlayEffect( SoundEffect.ButtonTap, true );
			MonoSingleton<PopUpController>.Instance.CreateSettingsWindow( Controller.View.Canvas, true, true );
		}
		#endregion
	}
}
