/*
 * Request naming the GameType to join, and reply carrying a Person and a PersonProfile; the
 * reply's constructor leaves both null until they are set.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages.JoinTournament
{
	public sealed class JoinTournamentMessage : NetworkMessage
	{
		[Field (0x00)]
		public GameType Type;

		public JoinTournamentMessage ()
		{
		}

		public JoinTournamentMessage (GameType type)
		{
			Type = type;
		}
	}

	public sealed class JoinTournamentResponseMessage : NetworkMessage
	{
		[Field (0x00)]
		public Person Person;

		[Field (0x01)]
		public PersonProfile Profile;

		public JoinTournamentResponseMessage ()
		{
		}
	}
}
