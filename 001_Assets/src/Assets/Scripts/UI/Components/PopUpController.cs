/*
 * Singleton that creates, caches and layers pop-up windows, and shows queued level-up windows in
 * order. GetPopUpFromStorage creates one instance per window type on first request, hidden, and
 * then reparents that same instance to the requested canvas, so every Create method reuses it. The
 * Create methods set its sorting order, activate its canvas and call Init with their arguments.
 * Level-ups are moved from AppModel's pending queue into a local queue and shown one window at a
 * time, each close showing the next, with a rate-us window inserted at the configured level.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Components;
using PokerKO.Components.AdjustAnalytics;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Domain;
using PokerKO.UI.Lobby;
using PokerKO.UI.Lobby.Components;
using PokerKO.UI.Submenus;
using UnityEngine;

namespace PokerKO.UI.Components
{
	public sealed class PopUpController : MonoSingleton<PopUpController>
	{
		private Canvas _mainSceneCanvas;
		public Canvas MainSceneCanvas
		{
			get
			{
				// Looks up the scene object named Canvas when nothing is cached; LoadPopUps,
				// CloseAllWindows and UnloadPopUps reset or replace this cache.
				return _mainSceneCanvas ?? (_mainSceneCanvas = GameObject.Find("Canvas").GetComponent<Canvas>());
			}
		}

		public NotificationController NotificationController
		{
			get
			{
				// Resolves from the current scene's view for the lobby or game scene and stays
				// null for any other scene, so callers must check it.
				NotificationController result = null;

				if (UIManager.CurrentSceneController is LobbySceneController)
				{
					result = (UIManager.CurrentSceneController as LobbySceneController).View.NotificationController;
				}
				else if (UIManager.CurrentSceneController is Game.GameSceneController)
				{
					result = (UIManager.CurrentSceneController as Game.GameSceneController).View.NotificationController;
				}

				return result;
			}
		}

		private PopUpWindowController _levelUpWindow;
		private readonly Queue<LevelUpWindowParams> _levelUpWindowQueue = new Queue<LevelUpWindowParams>();

		/// <summary>
		/// One cached window per type, kept until UnloadPopUps or CloseAllWindows clears the map.
		/// </summary>
		private readonly Dictionary<Type, PopUpWindowController> _popUpStorage = new Dictionary<Type, PopUpWindowController>();

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();

			CloseAllWindows();
		}

		public void CloseAllWindows()
		{
			_mainSceneCanvas = null;

			// Only windows whose canvas is active are closed; all entries are then dropped from
			// the map without being destroyed.
			foreach (var kvp in _popUpStorage.Where(kvp => null != kvp.Value && null != kvp.Value.gameObject && kvp.Value.ThisCanvas.gameObject.activeSelf))
			{
				kvp.Value.Close();
			}

			_popUpStorage.Clear();
		}

		public void LoadPopUps(Canvas mainSceneCanvas, List<Type> popUpTypes)
		{
			// Existing cached windows are destroyed first, so preloading starts from an empty
			// cache under the new canvas.
			UnloadPopUps();

			_mainSceneCanvas = mainSceneCanvas;

			foreach (Type popUpType in popUpTypes)
			{
				// Each type is created inactive now, so later Create calls find it already in the
				// cache.
				GetPopUpFromStorage(popUpType, MainSceneCanvas);
			}
		}

		public void UnloadPopUps()
		{
			foreach (var kvp in _popUpStorage.Where(kvp => null != kvp.Value && null != kvp.Value.gameObject))
			{
				Destroy(kvp.Value.gameObject);
			}

			_popUpStorage.Clear();
			_mainSceneCanvas = null;
		}

		public T CreatePopUp<T>(params object[] panelArgs) where T : PopUpWindowController, new()
		{
			T popUp = GetPopUpFromStorage<T>(MainSceneCanvas);
			// Regular pop-ups use a fixed sorting order of 100, whatever the host canvas order.
			popUp.ThisCanvas.sortingOrder = 100;
			popUp.ThisCanvas.gameObject.SetActive(true);
			popUp.Init(panelArgs);

			return popUp;
		}

		public T CreatePopUpWithModel<T>(Observable model, params object[] panelArgs) where T : PopUpWindowController, new()
		{
			T popUp = GetPopUpFromStorage<T>(MainSceneCanvas);
			popUp.Model = model;
			popUp.ThisCanvas.sortingOrder = 100;
			popUp.ThisCanvas.gameObject.SetActive(true);
			popUp.Init(panelArgs);

			return popUp;
		}

		public T CreateOverlayWindow<T>(params object[] panelArgs) where T : PopUpWindowController, new()
		{
			T popUp = GetPopUpFromStorage<T>(MainSceneCanvas);
			// Overlays sit two orders above the main canvas; a canvas at 10 puts the window at 12.
			popUp.ThisCanvas.sortingOrder = MainSceneCanvas.sortingOrder + 2;
			popUp.ThisCanvas.gameObject.SetActive(true);
			popUp.Init(panelArgs);

			return popUp;
		}

		public T CreateOverlayWindowWithModel<T>(Observable model, params object[] panelArgs) where T : PopUpWindowController, new()
		{
			T popUp = GetPopUpFromStorage<T>(MainSceneCanvas);
			popUp.Model = model;
			popUp.ThisCanvas.sortingOrder = MainSceneCanvas.sortingOrder + 2;
			popUp.ThisCanvas.gameObject.SetActive(true);
			popUp.Init(panelArgs);

			return popUp;
		}

		public T CreateSubOverlayWindow<T>(Canvas canvas, params object[] panelArgs) where T : PopUpWindowController, new()
		{
			// Same as the overlay, but relative to a caller-supplied canvas, which also becomes
			// the window's parent.
			T popUp = GetPopUpFromStorage<T>(canvas);
			popUp.ThisCanvas.sortingOrder = canvas.sortingOrder + 2;
			popUp.ThisCanvas.gameObject.SetActive(true);
			popUp.Init(panelArgs);

			return popUp;
		}

		public T CreateSubOverlayWindowWithModel<T>(Observable model, Canvas canvas, params object[] panelArgs) where T : PopUpWindowController, new()
		{
			T popUp = GetPopUpFromStorage<T>(canvas);
			popUp.Model = model;
			popUp.ThisCanvas.sortingOrder = canvas.sortingOrder + 2;
			popUp.ThisCanvas.gameObject.SetActive(true);
			popUp.Init(panelArgs);

			return popUp;
		}

		public NotificationWindow CreateNotification(Type type, NotificationWindowParams notificationParams)
		{
			// type must derive from NotificationWindow; the cached instance is returned, so
			// successive notifications of one type share it.
			var popUp = GetPopUpFromStorage(type, MainSceneCanvas) as NotificationWindow;
			popUp.ThisCanvas.sortingOrder = 100;
			popUp.ThisCanvas.gameObject.SetActive(true);
			popUp.Init(notificationParams);

			return popUp;
		}

		public PopUpWindowController CreateChallengeWindow(BasicUser profile, bool isOnline)
		{
			PopUpWindowController popUp;

			if (isOnline)
			{
				popUp = CreatePopUp<ChallengingPlayerWindowController>(profile);
			}
			else
			{
				// Offline targets get a generic information window with configured texts instead
				// of the challenge window.
				popUp = CreatePopUp<InformationWindowController>(new InformationWindowControllerParams(AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingSingleOfflineWindowCaption, AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingSingleOfflineWindowText, true));
			}

			return popUp;
		}

		public void CreateSettingsWindow(Canvas canvas, bool isLogoutAvailable, bool isTutorialAvailable)
		{
			var settingsWindow = CreateSubOverlayWindowWithModel<LobbySettingsSubMenu>(AppModel.Instance.GameSettings, canvas, isLogoutAvailable, isTutorialAvailable);
			settingsWindow.Closed += OnSettingsWindowClosed;
		}

		public void CreateLevelUpWindow()
		{
			FormLevelUpWindowParams();
			// Queues every pending level first, then shows only the first; the rest appear as
			// windows close.
			ShowLevelUpWindow();
		}

		public FacebookConnectWindowController CreateFBConnectWindow()
		{
			var fbWindow = CreatePopUp<FacebookConnectWindowController>();
			fbWindow.Closed += OnFacebookWindowClosed;

			return fbWindow;
		}

		private void OnFacebookWindowClosed(PopUpWindowController obj)
		{
			obj.Closed -= OnFacebookWindowClosed;

			// Friends are loaded and the login state re-applied only when the user is logged in
			// after the Facebook window closes.
			if (AppModel.Instance.GameSettings.IsLoggedIn)
			{
				gameObject.ExecuteOn<Commands.LoadFacebookFriendsCommand>();
				MonoSingleton<AppController>.Instance.ApplyLoginState();
			}
		}

		private void FormLevelUpWindowParams()
		{
			// i captures the pending count before dequeuing, so the loop drains exactly that many
			// entries; pending levels 5 and 6 give two queued params, 5 first.
			for (int i = AppModel.Instance.PendingLevelUps.Count, j = 0; j < i; j++)
			{
				int newLevel = AppModel.Instance.PendingLevelUps.Dequeue();
				AppModel.Instance.SetChanged();

				LevelUpWindowModel levelUpWindowmodel;
				// Bonuses and the stake ceiling are looked up by the new level, so each config
				// needs an entry for it.
				int hourlyBonus = AppConfig.HourlyBonusConfig.Config.BasePrizeAmountByLevel[newLevel];
				int dailyBonus = AppConfig.DailyBonusConfig.Config.BasePrizeAmountByLevel[newLevel];
				int fundBorder = AppConfig.StakesConfig.Config.StakesByLevel[newLevel].MaxStake;

				// A level that unlocks a tournament gets the tournament variant; if several
				// tournaments share this requirement, First takes the first in the dictionary's
				// enumeration order.
				bool isLevelUpWithTournament = AppConfig.TournamentInfoConfig.Config.TournamentInfoByType.Any(kvp => kvp.Value.LevelRequirement == newLevel);

				if (isLevelUpWithTournament)
				{
					GameType gameType = AppConfig.TournamentInfoConfig.Config.TournamentInfoByType.First(kvp => kvp.Value.LevelRequirement == newLevel).Key;
					levelUpWindowmodel = new LevelUpWindowModel(newLevel, hourlyBonus, dailyBonus, fundBorder, gameType, AppModel.Instance.GameSettings);
				}
				else
				{
					levelUpWindowmodel = new LevelUpWindowModel(newLevel, hourlyBonus, dailyBonus, fundBorder, AppModel.Instance.GameSettings);
				}

				_levelUpWindowQueue.Enqueue(new LevelUpWindowParams(levelUpWindowmodel, isLevelUpWithTournament));
			}
		}

		private void ShowLevelUpWindow()
		{
			if (_levelUpWindowQueue.Count == 0)
			{
				return;
			}

			LevelUpWindowParams levelUpWindowParams = _levelUpWindowQueue.Dequeue();

			_levelUpWindow = levelUpWindowParams.IsLevelUpWithTournament
				? CreatePopUp<LevelUpWithTournamentWindowController>()
				: CreatePopUp<LevelUpWindowController>();

			_levelUpWindow.Closed += OnLevelUpWindowClosed;
			// The model is assigned after CreatePopUp has already run Init.
			_levelUpWindow.Model = levelUpWindowParams.LevelUpWindowModel;

			// Every level-up window shown is reported to all three analytics controllers.
			MonoSingleton<AmazonAnalyticsController>.Instance.LevelUp(levelUpWindowParams.LevelUpWindowModel.Level);
			MonoSingleton<FirebaseAnalyticsController>.Instance.LevelUp(levelUpWindowParams.LevelUpWindowModel.Level);
			MonoSingleton<AdjustAnalyticsController>.Instance.LevelUp(levelUpWindowParams.LevelUpWindowModel.Level);
		}

		private void OnLevelUpWindowClosed(PopUpWindowController obj)
		{
			var levelUpWindow = obj as LevelUpWindowController;
			levelUpWindow.Closed -= OnLevelUpWindowClosed;
			// Reaching the configured rate-us level opens a rate-us window, and the remaining
			// level-ups wait until OnRateUsWindowClosed.
			if (levelUpWindow.PopUpWindowModel.Level == AppConfig.GameConfig.RateUsLevel)
			{
				RateUsWindowController rateUsWindow = MonoSingleton<PopUpController>.Instance.CreatePopUp<RateUsWindowController>(new VerificationWindowParams(string.Empty,
					AppConfig.TextsConfig.Config.RateUsStrings.Description,
					AppConfig.TextsConfig.Config.RateUsStrings.ConfirmButton,
					AppConfig.TextsConfig.Config.RateUsStrings.CancelButton));

				rateUsWindow.Closed += OnRateUsWindowClosed;
			}
			else if (_levelUpWindowQueue.Count > 0)
			{
				ShowLevelUpWindow();
			}
		}

		private void OnRateUsWindowClosed(PopUpWindowController obj)
		{
			obj.Closed -= OnRateUsWindowClosed;

			if (_levelUpWindowQueue.Count > 0)
			{
				ShowLevelUpWindow();
			}
		}

		private void OnSettingsWindowClosed(PopUpWindowController obj)
		{
			obj.Closed -= OnSettingsWindowClosed;

			// In the game scene closing settings does nothing more; elsewhere a triggered logout
			// re-applies the login state.
			if (UIManager.CurrentSceneController is Game.GameSceneController)
			{
				return;
			}

			var settingsMenu = (LobbySettingsSubMenu)obj;
			if (settingsMenu.LogoutWasTriggered)
			{
				MonoSingleton<AppController>.Instance.ApplyLoginState();
			}
		}

		private T GetPopUpFromStorage<T>(Canvas hostCanvas) where T : PopUpWindowController, new()
		{
			return GetPopUpFromStorage(typeof(T), hostCanvas) as T;
		}

		private PopUpWindowController GetPopUpFromStorage(Type type, Canvas hostCanvas)
		{
			//// prefab will be loaded only for the first time
			if (!_popUpStorage.ContainsKey(type))
			{
				// First request for a type creates it under hostCanvas and keeps its canvas
				// inactive until a Create method shows it.
				PopUpWindowController newPopUp = UIManager.CreateSubPanel(type, hostCanvas);
				newPopUp.ThisCanvas.gameObject.SetActive(false);
				_popUpStorage.Add(type, newPopUp);
			}

			//// popup window object (canvas) will be reparented (reused) every time to desirable canvas
			_popUpStorage[type].SetCreatorCanvas(hostCanvas);

			return _popUpStorage[type];
		}

		/// <summary>
		/// Queued level-up entry: the model for the window and which window variant to open.
		/// </summary>
		private struct LevelUpWindowParams
		{
			public readonly LevelUpWindowModel LevelUpWindowModel;
			public readonly bool IsLevelUpWithTournament;

			public LevelUpWindowParams(LevelUpWindowModel levelUpWindowModel, bool isLevelUpWithTournament)
			{
				LevelUpWindowModel = levelUpWindowModel;
				IsLevelUpWithTournament = isLevelUpWithTournament;
			}
		}
	}
}
