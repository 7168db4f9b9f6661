/*
 * Requests a person's profile by id at index 0x01. The response carries the Person and a
 * PersonProfile, and its one-argument constructor leaves Profile null.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages.GetPersonProfile
{
	public sealed class GetPersonProfileMessage : NetworkMessage
	{
		[Field (0x01)]
		public string PersonId;
		
		public GetPersonProfileMessage ()
		{
		}

		public GetPersonProfileMessage (string personId)
		{
			PersonId = personId;
		}
	}

	public sealed class GetPersonProfileResponseMessage : NetworkMessage
	{
		[Field (0x01)]
		public Person Person;

		[Field (0x02)]
		public PersonProfile Profile;

		public GetPersonProfileResponseMessage ()
		{
		}

		public GetPersonProfileResponseMessage (Person person)
		{
			Person = person;
		}
	}
}
