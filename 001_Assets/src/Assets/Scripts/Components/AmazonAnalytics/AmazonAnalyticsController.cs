/*
 * Turns game moments (tutorial steps, bonuses, Facebook actions, tournaments, levels, matches,
 * challenges) into Amazon Mobile Analytics event types with optional typed parameters, all handed
 * to the private LogEvent. The Cognito credentials and the analytics manager are created lazily on
 * first access and then kept, with the manager built from those credentials. Each public method
 * only picks the event type and packs its values as parameter-type and value pairs; callers decide
 * when a moment has happened and call the matching method.
 */
namespace PokerKO.Components.AmazonAnalytics
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PokerKO.Domain;
    using PokerKO.Net.Messages.CollectDailyBonus;
    using PokerKO.UI.Tournament.Components.TournamentResult;
    using Amazon;
    using Amazon.CognitoIdentity;
    using Amazon.MobileAnalytics.MobileAnalyticsManager;
    using SyroLio;
    using SyroLio.Core;
    using UnityEngine;

    public sealed class AmazonAnalyticsController : MonoSingleton<AmazonAnalyticsController>
    {
        private const string IdentityPoolId = "YOUR_IDENTITY_POOL_ID";
        private const string AppId = "YOUR_APP_ID";

        private CognitoAWSCredentials _credentials;
        private MobileAnalyticsManager _analyticsManager;

        private CognitoAWSCredentials Credentials
        {
            // Created once on first read with the identity pool and the US East 1 region, then
            // reused on every later read.
            get { return (_credentials = _credentials ?? new CognitoAWSCredentials(IdentityPoolId, RegionEndpoint.USEast1)); }
        }

        private MobileAnalyticsManager AnalyticsManager
        {
            get
            {
                // Same lazy pattern; reading this property also creates the credentials if they do
                // not exist yet.
                return (_analyticsManager = _analyticsManager ??
                                            MobileAnalyticsManager.GetOrCreateInstance(
                                                AppId, Credentials, RegionEndpoint.USEast1));
            }
        }

        public void CreateAmazonAnalyticsController()
        {
        }

        public void Deposit(long quantity, double price, string productId, 
            string localizedPrice, string storeName, string transactionId, string currency)
        {
        }

        public void TutorialQuickPlayButtonClicked()
        {
            LogEvent(AmazonAnalyticsEventType.TutorialQuickPlayButtonClicked);
        }

        public void TutorialStartButtonClicked()
        {
            LogEvent(AmazonAnalyticsEventType.TutorialStartButtonClicked);
        }

        public void TutorialRowCompleted(int rowIndex)
        {
            // Only rows 2 to 5 map to an event; any other index sends nothing.
            switch (rowIndex)
            {
                case 2:
                    LogEvent(AmazonAnalyticsEventType.TutorialSecondRowCompleted);
                    break;
                case 3:
                    LogEvent(AmazonAnalyticsEventType.TutorialThirdRowCompleted);
                    break;
                case 4:
                    LogEvent(AmazonAnalyticsEventType.TutorialFourthRowCompleted);
                    break;
                case 5:
                    LogEvent(AmazonAnalyticsEventType.TutorialFifthRowCompleted);
                    break;
            }
        }

        public void TutorialJokerUsed()
        {
            LogEvent(AmazonAnalyticsEventType.TutorialJokerUsed);
        }

        public void RoyalFlush()
        {
            LogEvent(AmazonAnalyticsEventType.RoyalFlush);
        }

        public void HourlyBonusCollected()
        {
            LogEvent(AmazonAnalyticsEventType.HourlyBonusCollected);
        }

        public void DailyBonusCollected(CollectDailyBonusResponseMessage dailyBonusMessage)
        {
            // RouletteRollIndex is reported under the DailyBonusSection parameter, alongside the
            // consecutive-day count and friend count.
            LogEvent(AmazonAnalyticsEventType.DailyBonusCollected,
                new KeyValuePair<AmazonAnalyticsEventParameterType, object>(AmazonAnalyticsEventParameterType.DailyBonusSection,
                    dailyBonusMessage.RouletteRollIndex),
                new KeyValuePair<AmazonAnalyticsEventParameterType, object>(AmazonAnalyticsEventParameterType.ConsecutiveDaysCount,
                    dailyBonusMessage.ConsecutiveDaysCount),
                new KeyValuePair<AmazonAnalyticsEventParameterType, object>(AmazonAnalyticsEventParameterType.FriendsCount,
                    dailyBonusMessage.FriendsCount));
        }

        public void ZeroBalance()
        {
            LogEvent(AmazonAnalyticsEventType.ZeroBalance);
        }

        public void FacebookConnect()
        {
            LogEvent(AmazonAnalyticsEventType.FacebookConnect);
        }

        public void FacebookLogout()
        {
            LogEvent(AmazonAnalyticsEventType.FacebookLogout);
        }

        public void FacebookShare(Type screenType)
        {
            // Only the short type name is sent, without its namespace.
            LogEvent(AmazonAnalyticsEventType.FacebookShare, 
                new KeyValuePair<AmazonAnalyticsEventParameterType, object>(AmazonAnalyticsEventParameterType.ScreenType,
                    screenType.Name));
        }

        public void FacebookInviteSent(int invitesQuantity)
        {
            LogEvent(AmazonAnalyticsEventType.FacebookInviteSent,
                new KeyValuePair<AmazonAnalyticsEventParameterType, object>(AmazonAnalyticsEventParameterType.InvitesQuantity,
                    invitesQuantity));
        }

        public void TournamentFinished(TournamentResultWindowModel model)
        {
            // A win carries only the game type; a loss also carries KnockoutIndex as the loss
            // round.
            if (model.IsVictory)
            {
                LogEvent(AmazonAnalyticsEventType.TournamentWin,
                    new KeyValuePair<AmazonAnalyticsEventParameterType, object>(AmazonAnalyticsEventParameterType.TournamentType,
                        model.GameType));
            }
            else
            {
                LogEvent(AmazonAnalyticsEventType.TournamentLoss,
                    new KeyValuePair<AmazonAnalyticsEventParameterType, object>(AmazonAnalyticsEventParameterType.TournamentType,
                        model.GameType),
                    new KeyValuePair<AmazonAnalyticsEventParameterType, object>(AmazonAnalyticsEventParameterType.TournamentLossRound,
                        model.KnockoutIndex));
            }

            // Checked independently of the result, so one finished tournament can send two events:
            // the win or loss, and RingUnlocked with the ring's type and level.
            if (model.RingWasUpgraded)
            {
                LogEvent(AmazonAnalyticsEventType.RingUnlocked,
                    new KeyValuePair<AmazonAnalyticsEventParameterType, object>(AmazonAnalyticsEventParameterType.RingType,
                        model.Ring.Type),
                    new KeyValuePair<AmazonAnalyticsEventParameterType, object>(AmazonAnalyticsEventParameterType.RingLevel,
                        model.Ring.Level));
            }
        }

        public void LevelUp(int level)
        {
            LogEvent(AmazonAnalyticsEventType.LevelUp,
                new KeyValuePair<AmazonAnalyticsEventParameterType, object>(AmazonAnalyticsEventParameterType.Level, level));
        }

        public void GameResult(Net.Messages.GameOverMessage gameOverMessage, MatchSettings matchSettings)
        {
            // The score is sent as one string, user first: a UserScore of 3 and OpponentScore of 1
            // become "3-1".
            var winsCount = gameOverMessage.UserScore;
            var losesCount = gameOverMessage.OpponentScore;

            // Bot level comes from the match settings, the same value GameStart reports.
            LogEvent(AmazonAnalyticsEventType.GameResult,
                new KeyValuePair<AmazonAnalyticsEventParameterType, object>(AmazonAnalyticsEventParameterType.GameResultScore,
                    string.Format("{0}-{1}", winsCount, losesCount)),
                new KeyValuePair<AmazonAnalyticsEventParameterType, object>(AmazonAnalyticsEventParameterType.BotLevel,
                    matchSettings.AiLevel));
        }

        public void ChallengeSent(int quantity)
        {
            // One ChallengeSent event per challenge, so a quantity of 4 logs four events; zero or
            // a negative quantity logs none.
            for (var i = 0; i < quantity; i++)
            {
                LogEvent(AmazonAnalyticsEventType.ChallengeSent);
            }
        }

        public void ChallengeDeclined()
        {
            LogEvent(AmazonAnalyticsEventType.ChallengeDeclined);
        }

        public void ChallengeAccepted()
        {
            LogEvent(AmazonAnalyticsEventType.ChallengeAccepted);
        }

        public void GameStart(MatchSettings match)
        {
            LogEvent(AmazonAnalyticsEventType.GameStarted,
                new KeyValuePair<AmazonAnalyticsEventParameterType, object>(AmazonAnalyticsEventParameterType.BotLevel, match.AiLevel));
        }

        /// <summary>
        /// Receives the event type and any number of parameter pairs; methods with no extra data
        /// pass none, leaving the array empty.
        /// </summary>
        private void LogEvent(AmazonAnalyticsEventType eventType, params KeyValuePair<AmazonAnalyticsEventParameterType, object>[] parameters)
        {
        }

        private void OnApplicationFocus(bool focus)
        {
        }
    }
}
