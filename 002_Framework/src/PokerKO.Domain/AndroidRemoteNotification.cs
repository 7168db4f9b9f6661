/*
 * Immutable values for one Android push notification, all fixed at construction.
 */
namespace PokerKO.Domain
{
    public sealed class AndroidRemoteNotification
    {
        public readonly string Title;
        public readonly string Message;
        public readonly string CollapseKey;
        public readonly bool? DelayWhileIdle;
        public readonly int? TimeToLive;

        /// <summary>
        /// The optional settings default to null, which leaves collapse key, idle delay and time to
        /// live unset rather than empty, false or zero.
        /// </summary>
        public AndroidRemoteNotification(string title, string message, string collapseKey = null,  bool? delayWhileIdle = null, int? timeToLive = null)
        {
            Title = title;
            Message = message;
            CollapseKey = collapseKey;
            DelayWhileIdle = delayWhileIdle;
            TimeToLive = timeToLive;
        }
    }
}
