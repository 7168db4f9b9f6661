/*
 * Attaches an Adjust event token string to enum values and reads it back, so GetToken turns an
 * AdjustAnalyticsEventType into the token the SDK receives.
 */
namespace PokerKO.Components.AdjustAnalytics
{
    using System;

    public sealed class EventTokenAttribute : Attribute
    {
        public EventTokenAttribute(string token)
        {
            Token = token;
        }

        public string Token { get; set; }
    }

    public static class AdjustAnalyticsExtensions
    {
        public static string GetToken(this AdjustAnalyticsEventType eventType)
        {
            return EnumUtils.GetAttribute<EventTokenAttribute>(eventType).Token;
        }
    }
}
