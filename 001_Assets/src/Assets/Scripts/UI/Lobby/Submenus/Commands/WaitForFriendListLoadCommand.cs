/*
 * Finishes when both the app-friend and non-app-friend lists report loaded. It checks once at
 * start and then on each scheduled update until both flags are set.
 */
using UnityEngine;
using SyroLio.Core;
using PokerKO.Domain;

namespace PokerKO.UI.Lobby.Submenus.Commands
{
    public sealed class WaitForFriendListLoadCommand : StateCommand
	{
        private FacebookFriendList _friendList;
		protected override void OnStart( object[] args )
		{
			base.OnStart( args );
            // With `as`, anything other than a FacebookFriendList becomes null, and the next line
            // then throws.
            _friendList = args[0] as FacebookFriendList;
            if ( _friendList.AppFriendsLoaded && _friendList.NonAppFriendsLoaded )
			{
				FinishCommand( true );
			}
			else
			{
                // Schedules updates with no delay that keep checking the flags until both are set.
                ScheduleUpdate(0f, true);
			}
		}

		
		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			// Stops the scheduled checks if the command ends before the lists load.
			UnscheduleUpdate();
		}
		
		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
            if ( _friendList.AppFriendsLoaded && _friendList.NonAppFriendsLoaded )
			{
				UnscheduleUpdate();
				FinishCommand( true );
			}
		}
	}
}
