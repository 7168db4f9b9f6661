/*
 * Holds the app's persisted state (player ids, profile, bonuses, inbox, settings, purchases,
 * analytics flags) as one object that the Config base serializes as JSON under the file name
 * "model". The live copy is reached through the AppController singleton; callers change its fields
 * directly and then call Save to write it to Documents storage.
 */
namespace PokerKO
{
    using System;
    using System.Collections.Generic;
    using PokerKO.Configs;
    using PokerKO.Domain;
    using PokerKO.Net.Messages.StorePurchase;
    using PokerKO.UI.Components;
    using PokerKO.UI.Lobby.Components.HourlyBonus;
    using SyroLio.Core;
    using SyroLio.Data.Serialization;

    public sealed class AppModel :
        SyroLio.Data.Config<AppModel, JSonSerializationPolicy, UnityPathResolver, StorageType>
	{
        /// <summary>
        /// Compared with the server version in the login response; a mismatch sends the app to its
        /// outdated-version state.
        /// </summary>
        public const int CurrentServerVersion = 12;
		public const string FILE_NAME = "model";
		
		public int ServerConfigVersion;
		public int DataVersion;
		
		public string PlayerID;
		public string PlayerFBID;
        public string Email;
        public string ServerUrl;

		public PlayerProfile PlayerProfile;
		public int PendingChips;

        public HourlyBonusData HourlyBonusData;
        public bool DailyBonusAvailable;

        public InboxCounter InboxCounter;
        public IncomingChallenges IncomingChallenges;

		public GameSettings GameSettings;

        public OnlineList OnlineUsers;
        public FacebookFriendList FacebookFriendList;

        public List<StorePurchaseMessage> StorePurchases = new List<StorePurchaseMessage>();

		public Queue<int> PendingLevelUps;
		public DateTime StorePromotionEndTime;

		public bool TutorialFinished;

		public bool ConfigsLoaded;

        public string DeviceToken;

		public AdjustAnalyticsData AdjustAnalyticsData;

        public int AccountPermissionLevel;

        public bool IsFastBuild;
		
		public AppModel()
			: base(FILE_NAME)
		{
            AdjustAnalyticsData = new AdjustAnalyticsData();
		}

		public static AppModel Instance
		{
			get { return MonoSingleton<AppController>.Instance.Model; }
		}

        /// <summary>
        /// Uses the Facebook id while GameSettings reports a login and the local PlayerID
        /// otherwise, so GameSettings must be set before this is read.
        /// </summary>
        public string ActivePlayerId
        {
            get { return GameSettings.IsLoggedIn ? PlayerFBID : PlayerID; }
        }

		public void Save()
		{
		    Save(this, StorageType.Documents, FILE_NAME);
		}
	}
}
