/*
 * Runs the game scene: it wires the lobby button, the store button and the Android back button to
 * handlers, then hands control to the strategy's state flow. A start with arguments is a new match
 * whose MatchSettings sit in args[0], and a start without arguments rejoins a match in progress.
 * The lobby button and the back button open a confirmation window, and only a confirmed close
 * sends the forfeit. Closing the store credits any chips bought in it. Failed server operations
 * either reconnect when no response came back or return to the lobby when the game id is rejected.
 */
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages;
using PokerKO.Triggers;
using PokerKO.UI.Components;
using PokerKO.UI.Game.States;
using PokerKO.UI.Lobby;
using PokerKO.UI.Submenus;
using UnityEngine;

namespace PokerKO.UI.Game
{
	[UISceneName("Game")]
	[WaitForAppReadyTrigger]
	public sealed class GameSceneController : UIPokerKOSceneController<GameStrategy>
	{
		[SerializeField]
		internal GameSceneView View;

		[SerializeField]
		internal GameSceneModel Model;

		private LobbyStoreSubMenu _storeSubmenu;

		private VerificationWindowController _forfeitWindow;

		/// <summary>
		/// args[0] must be a MatchSettings, because the direct cast throws for any other type and a
		/// missing element throws too.
		/// </summary>
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			MonoSingleton<PopUpController>.Instance.CloseAllWindows();
			View.LobbyButton.PointerClick.AddListener(OnForfeitInitiated);
			View.TopPanelInfo.StoreButtonClicked += OnStoreSubMenuSelected;
			MonoSingleton<AndroidBackButtonController>.Instance.AddHandler(OnForfeitInitiated);
			MatchSettings matchSettings = (MatchSettings)args[0];
			Strategy.ApplyInitState(matchSettings);
		}

		protected override void OnStart()
		{
			base.OnStart();
			MonoSingleton<PopUpController>.Instance.CloseAllWindows();
			View.LobbyButton.PointerClick.AddListener(OnForfeitInitiated);
			View.TopPanelInfo.StoreButtonClicked += OnStoreSubMenuSelected;
			MonoSingleton<AndroidBackButtonController>.Instance.AddHandler(OnForfeitInitiated);
			Strategy.ApplyRejoinState();
		}

		/// <summary>
		/// Undoes the subscriptions made in OnStart so that a reloaded scene does not stack
		/// duplicate handlers on the shared singletons.
		/// </summary>
		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			View.LobbyButton.PointerClick.RemoveAllListeners();
			View.TopPanelInfo.StoreButtonClicked -= OnStoreSubMenuSelected;
			MonoSingleton<AndroidBackButtonController>.Instance.RemoveHandler(OnForfeitInitiated);
			// The window fields stay null until the user first opens that window, so their
			// handlers are detached only when a window was created.
			if (_storeSubmenu != null)
			{
				_storeSubmenu.Closed -= OnStoreSubMenuClosed;
			}
			if (_forfeitWindow != null)
			{
				_forfeitWindow.Closed -= OnForfeitWindowClosed;
			}
		}

		/// <summary>
		/// Stops both players' pending card commands before entering GameForfeitState, so that no
		/// queued animation keeps running under the forfeit state.
		/// </summary>
		public void ApplyForfeit()
		{
			View.EnemyCardPlayerController.TerminateCommands();
			View.UserCardPlayerController.TerminateCommands();
			StateMachine.ApplyState<GameForfeitState>(new object[0]);
			MonoSingleton<PokerApp>.Instance.Execute(OperationCode.Forfeit, new OperationMessage()).AddResponder(new Responder<PokerRemoteCommand>(OnOperationSuccess, OnOperationFault));
		}

		public void SendReadyMessage()
		{
			MonoSingleton<PokerApp>.Instance.Execute(OperationCode.Ready).AddResponder(new Responder<PokerRemoteCommand>(OnOperationSuccess, OnOperationFault));
		}

		private void OnForfeitInitiated()
		{
			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
			_forfeitWindow = MonoSingleton<PopUpController>.Instance.CreateSubOverlayWindow<VerificationWindowController>(View.Canvas, new object[] { new VerificationWindowParams(AppConfig.TextsConfig.Config.GameSceneStrings.ForfeitWindowTitle, AppConfig.TextsConfig.Config.GameSceneStrings.ForfeitWindowDescription, AppConfig.TextsConfig.Config.GameSceneStrings.ForfeitWindowOkButton, AppConfig.TextsConfig.Config.GameSceneStrings.ForfeitWindowCancelButton) });
			_forfeitWindow.Closed += OnForfeitWindowClosed;
			// With the listeners removed, a second click cannot open another window while this one
			// is shown. OnForfeitWindowClosed restores the listener only on cancel.
			View.LobbyButton.PointerClick.RemoveAllListeners();
		}

		private void OnForfeitWindowClosed(PopUpWindowController obj)
		{
			obj.Closed -= OnForfeitWindowClosed;
			// On confirm the lobby button keeps no listener, so the forfeit cannot be started
			// twice.
			if (_forfeitWindow.Result.IsConfirmed)
			{
				ApplyForfeit();
				return;
			}
			View.LobbyButton.PointerClick.RemoveAllListeners();
			View.LobbyButton.PointerClick.AddListener(OnForfeitInitiated);
		}

		private void OnOperationSuccess(PokerRemoteCommand obj)
		{
		}

		private void OnOperationFault(PokerRemoteCommand obj)
		{
			// Acts only while this scene is still the current one. A missing response means the
			// request never got an answer, so the app reconnects. An InvalidGameId reply loads the
			// lobby. Any other return code is ignored.
			if (UIManager.CurrentSceneController is GameSceneController && (obj.Response == null || obj.Response.ReturnCode == PokerReturnCode.InvalidGameId))
			{
				if (obj.Response != null)
				{
					Debug.Log($"GameSceneController.OnOperationFault, response = {JSonSerializer.Serialize(obj.Response, true)}");
					UIManager.Load(typeof(LobbySceneController));
				}
				else
				{
					MonoSingleton<PokerApp>.Instance.Connect();
				}
			}
		}

		private void OnStoreSubMenuSelected()
		{
			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
			_storeSubmenu = MonoSingleton<PopUpController>.Instance.CreateOverlayWindow<LobbyStoreSubMenu>(new object[0]);
			_storeSubmenu.Closed += OnStoreSubMenuClosed;
		}

		private void OnStoreSubMenuClosed(PopUpWindowController obj)
		{
			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
			_storeSubmenu.Closed -= OnStoreSubMenuClosed;
			// Chips bought in the store are held in PendingChips, then credited and animated here.
			// The field is reset to 0 and change is signalled so the same chips are not credited
			// twice.
			if (AppModel.Instance.PendingChips > 0)
			{
				Model.PlayerProfile.ConsumeChips(AppModel.Instance.PendingChips);
				View.TopPanelInfo.WalletBalanceIncreaseAnimation(AppModel.Instance.PendingChips, AppConfig.GameConfig.PendingChipsAnimationDuration);
				AppModel.Instance.PendingChips = 0;
				AppModel.Instance.SetChanged();
				MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.HourlyBonusCollectInProgress, false);
			}
		}

		/// <summary>
		/// Unity calls this when the app gains or loses focus. On regaining focus the peer is
		/// disconnected.
		/// </summary>
		private void OnApplicationFocus(bool hasFocus)
		{
			if (hasFocus)
			{
				MonoSingleton<PokerApp>.Instance.Peer.Disconnect();
			}
		}
	}
}
