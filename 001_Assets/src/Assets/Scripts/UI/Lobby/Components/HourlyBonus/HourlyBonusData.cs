/*
 * Holds the UTC time of the next hourly bonus; readiness and remaining time are computed against
 * DateTime.UtcNow on every read, so NextBonusTime must be in UTC.
 */
using System;
using SyroLio.Core;

namespace PokerKO.UI.Lobby.Components.HourlyBonus
{
    // When the next hourly bonus can be collected (kept in AppModel, set at login).
    [Serializable]
    public sealed class HourlyBonusData : Observable
    {
        public DateTime NextBonusTime;

        public bool IsBonusReady
        {
            get { return DateTime.UtcNow >= NextBonusTime; }
        }

        public TimeSpan RemainingTime
        {
            get
            {
                var remaining = NextBonusTime - DateTime.UtcNow;
                // A past due time clamps to zero, e.g. 10 seconds overdue gives TimeSpan.Zero.
                return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
            }
        }

        public void SetNextBonusTime(DateTime nextBonusTime)
        {
            NextBonusTime = nextBonusTime;
        }
    }
}
