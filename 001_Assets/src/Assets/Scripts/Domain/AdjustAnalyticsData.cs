namespace PokerKO.Domain
{
    using System;

    // Which one-time Adjust events this player has already logged (kept in AppModel).
    [Serializable]
    public sealed class AdjustAnalyticsData
    {
        /// <summary>
        /// False until the matching event has been logged; after that, true keeps it from being
        /// logged a second time.
        /// </summary>
        public bool RegistrationLogged;
        public bool FirstPurchaseLogged;
    }
}
