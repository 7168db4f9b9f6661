/*
 * Milestones reported to Adjust. The service receives the EventToken string on a value, not its
 * name, and the reach-level milestones exist only for levels 3, 5 and 10.
 */
namespace PokerKO.Components.AdjustAnalytics
{
    // Adjust events; each carries the event token it is tracked under.
    public enum AdjustAnalyticsEventType
    {
        [EventToken("registration")]
        Registration,

        [EventToken("become_depositor")]
        BecomeDepositor,

        [EventToken("deposit")]
        Deposit,

        [EventToken("complete_tutorial")]
        CompleteTutorial,

        [EventToken("facebook_login")]
        FacebookLogin,

        [EventToken("reach_level_3")]
        ReachLevel3,

        [EventToken("reach_level_5")]
        ReachLevel5,

        [EventToken("reach_level_10")]
        ReachLevel10
    }
}
