/*
 * Shows "has come online" notifications for friends. When a list is applied, one notification goes
 * out per online friend, up to the configured maximum. On later changes, one goes out for the user
 * returned by GetLatestOnlineUser.
 */
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.UI.Components;
using UnityEngine;

namespace PokerKO.UI.Lobby.Components
{
    public sealed class FriendOnlineController : MGComponentWithModel<OnlineList>
    {
        private const float kNotificationStayDuration = 0.5f;
        private const string kMessageText = "has come online";

        protected override void OnApplyModel(OnlineList model)
        {
            base.OnApplyModel(model);
            if (model == null)
            {
                return;
            }
            var completeOnlineList = model.GetCompleteOnlineList();
            // For example, a maximum of 3 with 5 friends online shows notifications for the first
            // three entries of the list.
            int notificationCount = Mathf.Min(AppConfig.GameConfig.MaxFriendsOnlineNotifications, completeOnlineList.Count);
            for (int i = 0; i < notificationCount; i++)
            {
                MonoSingleton<PopUpController>.Instance.NotificationController.ShowNotification<FriendsNotificationWindow>(completeOnlineList[i], kMessageText);
            }
        }

        protected override void OnModelChanged(OnlineList model)
        {
            BasicUser basicUser;
            // No notification is shown when no latest online user is returned.
            if (model.GetLatestOnlineUser(out basicUser))
            {
                MonoSingleton<PopUpController>.Instance.NotificationController.ShowNotification<FriendsNotificationWindow>(basicUser, kMessageText);
            }
        }
    }
}
