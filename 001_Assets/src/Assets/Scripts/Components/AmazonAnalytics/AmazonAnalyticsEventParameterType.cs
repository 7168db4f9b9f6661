/*
 * Names of parameters attached to Amazon analytics events. The first four (screen type, tournament
 * type, ring type and game score) carry no attribute, and the eight after them carry
 * AmazonAnalyticsMetricParameter.
 */
namespace PokerKO.Components.AmazonAnalytics
{
    // Parameters of Amazon analytics events: numbers are metrics, the rest are attributes.
    public enum AmazonAnalyticsEventParameterType
    {
        ScreenType,
        TournamentType,
        RingType,
        GameResultScore,

        [AmazonAnalyticsMetricParameter]
        DailyBonusSection,

        [AmazonAnalyticsMetricParameter]
        ConsecutiveDaysCount,

        [AmazonAnalyticsMetricParameter]
        FriendsCount,

        [AmazonAnalyticsMetricParameter]
        InvitesQuantity,

        [AmazonAnalyticsMetricParameter]
        TournamentLossRound,

        [AmazonAnalyticsMetricParameter]
        RingLevel,

        [AmazonAnalyticsMetricParameter]
        Level,

        [AmazonAnalyticsMetricParameter]
        BotLevel
    }
}
