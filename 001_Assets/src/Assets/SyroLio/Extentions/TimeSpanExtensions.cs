/*
 * Formats a TimeSpan as a zero-padded clock string, "mm:ss" under one hour and "hh:mm:ss"
 * otherwise. Hours come from TotalHours, so they are not capped at 23.
 */
using System;

namespace SyroLio.Extentions
{
    public static class TimeSpanExtensions
    {        
        public static string ToTimeString(this TimeSpan timeSpan)
        {            
            if (timeSpan.TotalHours >= 1)
            {
                // For 25h 3m 7s, TotalHours truncates to 25, giving "25:03:07"; for 45 seconds the
                // other branch gives "00:45".
                return string.Format("{0}:{1}:{2}", FormatTimeInt((int)timeSpan.TotalHours), FormatTimeInt(timeSpan.Minutes), FormatTimeInt(timeSpan.Seconds));
            }
            else
            {                
                return string.Format("{0}:{1}", FormatTimeInt(timeSpan.Minutes), FormatTimeInt(timeSpan.Seconds));
            }            
        }


        private static string FormatTimeInt(int value)
        {           
            return string.Format("{0}{1}", value < 10 ? "0" : string.Empty, value);
        }
    }
}
