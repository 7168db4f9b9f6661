/*
 * Message bundling a Tournament, a Person and PersonProfile, chip and experience amounts, an
 * IsFinished flag and a HandRankTO; its reference fields start null.
 */
using PokerKO.Domain;
using PokerKO.TO;

namespace PokerKO.Net.Messages.Tournaments
{
	public sealed class TournamentResultMessage : NetworkMessage
	{
		[Field (0x00)]
		public Tournament Tournament;

		[Field (0x01)]
		public Person Person;

		[Field (0x02)]
		public PersonProfile Profile;

		[Field (0x03)]
		public int ChipReward;

		[Field (0x04)]
		public int ExperiencePoints;

		[Field (0x05)]
		public bool IsFinished;

		[Field (0x06)]
		public HandRankTO UserHighestHandRank;

		public TournamentResultMessage ()
		{
		}
	}
}
