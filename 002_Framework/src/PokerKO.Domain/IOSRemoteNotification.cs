/*
 * Immutable values for one iOS push notification. Sound and badge are optional and stay null when
 * omitted.
 */
namespace PokerKO.Domain
{
    public sealed class IOSRemoteNotification
    {
        public readonly string Message;
        public readonly string Title;
        public readonly string Sound;
        public readonly int? Badge;

        /// <summary>
        /// Takes message before title, the reverse of AndroidRemoteNotification's order.
        /// </summary>
        public IOSRemoteNotification(string message, string title, string sound = null,  int? badge = null)
        {
            Message = message;
            Title = title;
	        Sound = sound;
            Badge = badge;
        }
    }
}
