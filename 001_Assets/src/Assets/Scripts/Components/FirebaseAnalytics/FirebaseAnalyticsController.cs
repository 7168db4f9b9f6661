/*
 * Turns game events into Firebase Analytics calls: each public method names one event and packs
 * its data as parameters. Counts go through Number, which converts the value to a long. Text
 * values such as tournament or ring types are passed as strings from ToString or a type name.
 * Every call ends in LogEvent, a thin wrapper over FirebaseAnalytics.LogEvent.
 */
namespace PokerKO.Components.FirebaseAnalytics
{
    using System;
    using Firebase.Analytics;
    using PokerKO.Domain;
    using PokerKO.Net.Messages;
    using PokerKO.Net.Messages.CollectDailyBonus;
    using PokerKO.UI.Tournament.Components.TournamentResult;
    using SyroLio.Core;

    // Logs the game's analytics events to Firebase (the same events the Amazon controller logs).
    public sealed class FirebaseAnalyticsController : MonoSingleton<FirebaseAnalyticsController>
    {
        public void TutorialQuickPlayButtonClicked()
        {
            LogEvent("tutorial_quick_play_button_clicked");
        }

        public void TutorialStartButtonClicked()
        {
            LogEvent("tutorial_start_button_clicked");
        }

        public void TutorialRowCompleted(int rowIndex)
        {
            LogEvent("tutorial_row_completed", Number("row", rowIndex));
        }

        public void TutorialJokerUsed()
        {
            LogEvent("tutorial_joker_used");
        }

        public void RoyalFlush()
        {
            LogEvent("royal_flush");
        }

        public void DailyBonusCollected(CollectDailyBonusResponseMessage dailyBonusMessage)
        {
            // The roulette roll index is logged under the name daily_bonus_section.
            LogEvent("daily_bonus_collected",
                Number("daily_bonus_section", dailyBonusMessage.RouletteRollIndex),
                Number("consecutive_days_count", dailyBonusMessage.ConsecutiveDaysCount),
                Number("friends_count", dailyBonusMessage.FriendsCount));
        }

        public void ZeroBalance()
        {
            LogEvent("zero_balance");
        }

        public void FacebookConnect()
        {
            LogEvent("facebook_connect");
        }

        public void FacebookLogout()
        {
            LogEvent("facebook_logout");
        }

        public void FacebookShare(Type screenType)
        {
            // Logs only the screen class's short name, without its namespace.
            LogEvent("facebook_share", new Parameter("screen_type", screenType.Name));
        }

        public void FacebookInviteSent(int invitesQuantity)
        {
            LogEvent("facebook_invite_sent", Number("invites_quantity", invitesQuantity));
        }

        public void TournamentFinished(TournamentResultWindowModel model)
        {
            // Logs either a win or a loss, then also logs ring_unlocked when the ring went up, so
            // one call can log two events.
            if (model.IsVictory)
            {
                LogEvent("tournament_win", new Parameter("tournament_type", model.GameType.ToString()));
            }
            else
            {
                // KnockoutIndex goes in as tournament_loss_round.
                LogEvent("tournament_loss", new Parameter("tournament_type", model.GameType.ToString()),
                    Number("tournament_loss_round", model.KnockoutIndex));
            }

            if (model.RingWasUpgraded)
            {
                LogEvent("ring_unlocked", new Parameter("ring_type", model.Ring.Type.ToString()),
                    Number("ring_level", model.Ring.Level));
            }
        }

        public void LevelUp(int level)
        {
            LogEvent("level_up", Number("level", level));
        }

        public void GameResult(GameOverMessage gameOverMessage, MatchSettings matchSettings)
        {
            var winsCount = gameOverMessage.UserScore;
            var losesCount = gameOverMessage.OpponentScore;

            // The score is one text parameter with wins before losses, so 3 and 1 give "3-1"; the
            // bot level is a number.
            LogEvent("game_result", new Parameter("game_result_score", string.Format("{0}-{1}", winsCount, losesCount)),
                Number("bot_level", matchSettings.AiLevel));
        }

        public void GameStart(MatchSettings match)
        {
            LogEvent("game_started", Number("bot_level", match.AiLevel));
        }

        public void ChallengeDeclined()
        {
            LogEvent("challenge_declined");
        }

        public void ChallengeAccepted()
        {
            LogEvent("challenge_accepted");
        }

        /// <summary>
        /// Convert.ToInt64 accepts any boxed integral value, enums included, and gives the long
        /// that Firebase numeric parameters take.
        /// </summary>
        private static Parameter Number(string name, object value)
        {
            return new Parameter(name, Convert.ToInt64(value));
        }

        private static void LogEvent(string name, params Parameter[] parameters)
        {
            // With no parameters the params array is empty, not null.
            FirebaseAnalytics.LogEvent(name, parameters);
        }
    }
}
