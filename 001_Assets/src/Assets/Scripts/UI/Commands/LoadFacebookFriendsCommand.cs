/*
 * Synchronizes the Facebook friend list in AppModel with Facebook and the game server. On start it
 * resets the list and polls every 0.5 s until PokerApp is connected, then loads app friends and
 * non-app friends in parallel. App friends are compared with the cache: removals are reported to
 * the server, and new IDs are sent to LoadFriends, whose reply decides which friends are imported
 * and reported as added. Any failed step restarts polling, which issues both loads again. The
 * command finishes when whichever branch ends second sees the other's loaded flag set.
 */
using SyroLio.Core;
using SyroLio.Net.Facebook;
using SyroLio.Net.Facebook.Commands;
using SyroLio.Net.Facebook.Domain;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.LoadFriends;
using PokerKO.UI.Components;
using System.Linq;
using System.Collections.Generic;

using DG.Tweening;
using Net.Messages.UpdateFriends;
using UnityEngine;

namespace PokerKO.UI.Commands
{
    public sealed class LoadFacebookFriendsCommand : StateCommand
    {
        #region Constructor
        public LoadFacebookFriendsCommand()
        {
        }
        #endregion

        #region Operations

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            AppModel.Instance.FacebookFriendList.InitializeFriends();
            ScheduleUpdate(0.5f, true);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            if(MonoSingleton<PokerApp>.Instance.IsConnected)
            {
                // Polling stops before the loads start, so each connection issues them only once;
                // the failure handlers re-enable it to retry.
                UnscheduleUpdate();
                MonoSingleton<FacebookController>.Instance.LoadAppFriends(new LoadFriendsCommandParams(AppConfig.FacebookConfig.kProfilePictureSize, AppConfig.FacebookConfig.kMaxLoadedFriends)).AddResponder(new Responder<FacebookLoadAppFriendsCommand>(OnAppFriendsLoaded, OnAppFriendsLoaded));
                MonoSingleton<FacebookController>.Instance.LoadNonAppFriends(new LoadFriendsCommandParams(AppConfig.FacebookConfig.kProfilePictureSize, AppConfig.FacebookConfig.kMaxLoadedFriends)).AddResponder(new Responder<FacebookLoadNonAppFriendsCommand>(OnNonAppFriendsLoaded, OnNonAppFriendsLoaded));
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            UnscheduleUpdate();
        }

        private void OnAppFriendsLoaded(FacebookLoadAppFriendsCommand command)
        {
            if (!command.FinishedWithSuccess)
            {
                ScheduleUpdate(0.5f, true);
                return;
            }

            //Discovering differences between cached friend list and one that we loaded from server. FacebookFriends with same id considered being the same. Absent friends in one list considered being removed from another list.
            var cachedFriends = AppModel.Instance.FacebookFriendList.AppFriendList.Select(af => af.FacebookID).ToList();
            var receivedFriends = command.CommandResult.Select(af => af.FacebookID).ToList();
            // Example: cached {A,B} and received {B,C} give transferable [C] and removed [A]; B is
            // untouched.
            var transferableFriends = receivedFriends.Except(cachedFriends).ToArray();
            var removedFriends = cachedFriends.Except(receivedFriends).ToList();

            AppModel.Instance.FacebookFriendList.RemoveAppFriends(removedFriends);
            AppModel.Instance.FacebookFriendList.SetChanged();

            // Removals go to the server at once, with an empty added list and no responder;
            // additions wait for the LoadFriends reply.
            MonoSingleton<PokerApp>.Instance.Execute(OperationCode.UpdateFriends, new UpdateFriendsMessage { RemovedFriends = removedFriends, AddedFriends = new List<string>() });

            MonoSingleton<PokerApp>.Instance.Execute(OperationCode.LoadFriends, new LoadFriendsMessage(transferableFriends)).AddResponder(new Responder<PokerRemoteCommand>(OnServerVerifyAppFriendsCommandFinished, OnServerVerifyAppFriendsCommandFinished));
        }

        private void OnServerVerifyAppFriendsCommandFinished(PokerRemoteCommand command)
        {
            if (!command.FinishedWithSuccess)
            {
                ScheduleUpdate(0.5f, true);
                return;
            }

            // Only the friends the server returns in AppTransferableFriends are imported, not
            // every ID that was sent.
            var transferableFriends = (command.ResponseMessage as LoadFriendsResponseMessage).AppTransferableFriends;

            MonoSingleton<PokerApp>.Instance.Execute(OperationCode.UpdateFriends, new UpdateFriendsMessage { RemovedFriends = new List<string>(), AddedFriends = transferableFriends.Select(f => f.Person.Id).ToList() });

            AppModel.Instance.FacebookFriendList.ImportAppFriends(transferableFriends.Select(f => new FacebookUser(f.Person.Name, f.Person.Id, f.Person.PictureUrl)));
            AppModel.Instance.FacebookFriendList.SetChanged();

            // Finishes only when the friend list reports non-app friends loaded;
            // OnNonAppFriendsLoaded makes the matching check for app friends.
            if (AppModel.Instance.FacebookFriendList.NonAppFriendsLoaded)
            {
                FinishCommand();
            }
        }

        private void OnNonAppFriendsLoaded(FacebookLoadNonAppFriendsCommand command)
        {
            // A failure here also restarts polling, so the retry reloads the app friends and
            // repeats the server exchange as well.
            if (!command.FinishedWithSuccess)
            {
                ScheduleUpdate(0.5f, true);
                return;
            }
            
            AppModel.Instance.FacebookFriendList.ImportNonAppFriends(command.CommandResult);
            AppModel.Instance.FacebookFriendList.SetChanged();

            if (AppModel.Instance.FacebookFriendList.AppFriendsLoaded)
            {
                FinishCommand();
            }
        }
        #endregion
    }
}
