/*
 * Converts between a DateTime and a count of seconds measured from the UTC epoch held in
 * kUnixEpoch.
 */
using System;

namespace SyroLio.Extentions
{
    public static class DateTimeExtensions
    {
        private static readonly DateTime kUnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // seconds since 1970-01-01 UTC
        public static double ToUnixTimestamp(this DateTime dateTime)
        {
            // ToUniversalTime comes first, so a local and a UTC DateTime of the same instant give
            // the same count.
            return (dateTime.ToUniversalTime() - kUnixEpoch).TotalSeconds;
        }

        // the local time of a unix timestamp
        public static DateTime FromUnixTimeStamp(this double timestamp)
        {
            return kUnixEpoch.AddSeconds(timestamp).ToLocalTime();
        }
    }
}
