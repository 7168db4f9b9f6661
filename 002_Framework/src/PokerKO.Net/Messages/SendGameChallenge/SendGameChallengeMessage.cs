/*
 * Request carrying an array of ChallengeData entries, each a player id with an integer buy-in, so
 * one message can hold entries for several players.
 */
namespace PokerKO.Net.Messages.SendGameChallenge
{
	public sealed class SendGameChallengeMessage : NetworkMessage
	{
		/// <summary>
		/// Stays null under the parameterless constructor.
		/// </summary>
		[Field (0x00)]
		public ChallengeData[] Challenges;

		public SendGameChallengeMessage ()
		{
		}

		public SendGameChallengeMessage (ChallengeData[] challenges)
		{
			Challenges = challenges;
		}
	}

	public sealed class ChallengeData : TransferObject
	{
		[Field (0x00)]
		public string PlayerId;

		[Field (0x01)]
		public int BuyIn;

		public ChallengeData ()
		{
		}

		public ChallengeData (string playerId, int buyIn)
		{
			PlayerId = playerId;
			BuyIn = buyIn;
		}
	}
}
