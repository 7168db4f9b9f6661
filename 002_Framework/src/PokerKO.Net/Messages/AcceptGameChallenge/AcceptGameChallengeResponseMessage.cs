/*
 * The reply to accepting a game challenge, reporting only success.
 */
namespace PokerKO.Net.Messages.AcceptGameChallenge
{
	public sealed class AcceptGameChallengeResponseMessage : NetworkMessage
	{
		[Field (0x00)]
		public bool Success;

		public AcceptGameChallengeResponseMessage ()
		{
		}
	}
}
