/*
 * Carries the challenge item to the incoming-challenge notification window, along with the base
 * user, message text and show duration.
 */
using PokerKO.Domain;
using PokerKO.UI.Components;

namespace PokerKO.UI.Lobby.Components
{
	public sealed class IncomingChallengeNotificationWindowParams : NotificationWindowParams
	{
		public readonly ChallengeItem ChallengeItem;

		public IncomingChallengeNotificationWindowParams(BasicUser user, string messageText, float showDuration, ChallengeItem latestChallenge) : base(user, messageText, showDuration)
		{
			this.ChallengeItem = latestChallenge;
		}
	}
}
