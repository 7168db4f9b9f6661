/*
 * A debug message whose only field is one Person object.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages.Debug
{
	public sealed class UpdatePersonMessage : NetworkMessage
	{
		[Field (0x00)]
		public Person Person;

		public UpdatePersonMessage ()
		{
		}

		public UpdatePersonMessage (Person person)
		{
			Person = person;
		}
	}
}
