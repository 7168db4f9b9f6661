/*
 * Message naming one game challenge by its string id, which the parameterless constructor leaves
 * null.
 */
namespace PokerKO.Net.Messages.RemoveGameChallenge
{
	public sealed class RemoveGameChallengeMessage : NetworkMessage
	{
		[Field (0x00)]
		public string ChallengeId;

		public RemoveGameChallengeMessage ()
		{
		}

		public RemoveGameChallengeMessage (string challengeId)
		{
			ChallengeId = challengeId;
		}
	}
}
