/*
 * Starts the lobby flow. If AppController already reports a login, it moves straight to the init
 * state. Otherwise it starts the app-level login and moves on when Ready is raised. In both cases
 * it schedules an update that hides the splash loader. Release cancels that schedule and the Ready
 * subscription, so a late event cannot change state afterwards.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.Net;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Game;
using PokerKO.UI.Lobby.Components;
using PokerKO.UI.Lobby.Submenus;
using PokerKO.UI.Lobby.Submenus.TournamentSubMenu;
using Facebook.Unity;
using PokerKO.UI.Commands;
using PokerKO.UI.Game.Commands;
using PokerKO.UI.Lobby.Components.HourlyBonus;
using PokerKO.UI.Lobby.Submenus.Commands;

namespace PokerKO.UI.Lobby.States
{
	public sealed class LobbyLoginState : LobbyState
	{
		#region Constant
		/// <summary>
		/// Delay passed to ScheduleUpdate before the splash loader is hidden.
		/// </summary>
		private const float kTimeBeforeSplashCloses = 5f;
		#endregion

		#region MGState overrides
		protected override void OnStart( object[] args )
		{
			base.OnStart( args );

			// Already logged in means that we just came back from the game
			if( MonoSingleton<AppController>.Instance.IsLoggedIn )
			{
				Controller.Strategy.ApplyInitState();
			}
			else
			{
				MonoSingleton<AppController>.Instance.ApplyLoginState();
				MonoSingleton<AppController>.Instance.Ready += OnAppReady;
			}

            // Scheduled in both branches, so the splash is hidden even when the init state follows
            // at once.
            ScheduleUpdate(kTimeBeforeSplashCloses, false);
		}
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            UnscheduleUpdate();
            // If Ready was never subscribed, as in the logged-in branch, removing the handler has
            // no effect.
            MonoSingleton<AppController>.Instance.Ready -= OnAppReady;
        }
        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            Controller.View.SplashLoading.gameObject.SetActive(false);
        }
		#endregion
		
		
		#region Event Listeners
		
		private void OnAppReady()
		{
			Controller.Strategy.ApplyInitState();
		}

		#endregion
	}
}
