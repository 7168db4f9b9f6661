/*
 * Request carrying a list of person ids, and reply carrying Person objects; the reply's array
 * starts empty, while the parameterless request leaves its ids null.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages.GetPersonProfiles
{
	public sealed class GetPersonProfilesMessage : NetworkMessage
	{
		[Field (0x00)]
		public string[] PersonIds;

		public GetPersonProfilesMessage ()
		{
		}

		public GetPersonProfilesMessage (string[] personIds)
		{
			PersonIds = personIds;
		}
	}

	public sealed class GetPersonProfilesResponseMessage : NetworkMessage
	{
		// in the order of the asked ids
		[Field (0x00)]
		public Person[] Profiles;

		public GetPersonProfilesResponseMessage ()
		{
			Profiles = new Person[0];
		}
	}
}
