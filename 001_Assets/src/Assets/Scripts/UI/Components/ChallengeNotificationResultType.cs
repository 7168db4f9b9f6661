namespace PokerKO.UI.Components
{
	// How a challenge (or replay request) notification window was closed.
	public enum ChallengeNotificationResultType
	{
		/// <summary>
		/// The default, before any result is set.
		/// </summary>
		None,
		Accepted,
		Declined,
		TimedOut
	}
}
