/*
 * Prepares the lobby once the app is logged in. It builds the scene model from AppModel, gives the
 * player profile to the top panel, and sends each stored purchase again. It then either shows the
 * daily bonus window and waits for it to close, or goes straight to the ready state. The bonus
 * window is kept so that leaving early detaches the handler and closes the window.
 */
using UnityEngine;
using System;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.UI;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Lobby.Components;
using PokerKO.UI.Lobby.Submenus;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.StorePurchase;


namespace PokerKO.UI.Lobby.States
{
	public class LobbyInitState : LobbyState
	{
		#region Private fields
		/// <summary>
		/// Set only when the daily bonus window is shown, and null otherwise.
		/// </summary>
		private PopUpWindowController _dailyBonusWindow;
		#endregion

		#region MGState overrides
		protected override void OnStart( object[] args )
		{
			base.OnStart( args );
            Controller.View.SplashLoading.gameObject.SetActive(false);
			Controller.Model = new LobbySceneModel( AppModel.Instance.PlayerProfile, AppModel.Instance.GameSettings );
			Controller.View.TopPanelInfo.Model = Controller.Model.Player;
            // When a purchase gets a response, that purchase is removed from AppModel and AppModel
            // is marked changed.
            foreach (var storePurchase in AppModel.Instance.StorePurchases)
            {
                MonoSingleton<PokerApp>.Instance.StorePurchase(storePurchase).AddResponder(new Responder<PokerRemoteCommand>(command =>
                {
                    AppModel.Instance.StorePurchases.Remove(storePurchase);
                    AppModel.Instance.SetChanged();
                }));
            }
		    ApplyDailyBonusOrReady();
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			if( null != _dailyBonusWindow )
			{
				_dailyBonusWindow.Closed -= OnBonusGameWindowClosed;
				_dailyBonusWindow.Close();
			}
		}
		#endregion
		
		#region Protected methods
		protected virtual void ApplyDailyBonusOrReady()
		{
			// The bonus is offered only when it is available and the tutorial is finished.
			// Otherwise the lobby becomes ready at once.
			if( AppModel.Instance.DailyBonusAvailable && AppModel.Instance.TutorialFinished)
			{
				// The number of app friends from the Facebook friend list goes into the bonus
				// model.
				var model = UIService.CreateDailyBonusWindowModel( AppModel.Instance.FacebookFriendList.AppFriendList.Count );
				_dailyBonusWindow = MonoSingleton<PopUpController>.Instance.CreateOverlayWindowWithModel<DailyBonusWindowController>( model ); 
				_dailyBonusWindow.Closed += OnBonusGameWindowClosed;
			}
			else
			{
				Controller.Strategy.ApplyReadyState();
			}
		}
		#endregion
		
		#region Event listeners
		private void OnBonusGameWindowClosed( PopUpWindowController obj )
		{
			// The handler is detached before moving on, so it cannot run again for the same
			// window.
			obj.Closed -= OnBonusGameWindowClosed;
			Controller.Strategy.ApplyReadyState();
		}
		#endregion
	}
}
