/*
 * Base for domain transfer objects; it reserves field index 0x00 for the string Id.
 */
namespace PokerKO.Domain
{
	public abstract class DomainObject : TransferObject
	{
		[Field (0x00)]
		public string Id;
		
		public DomainObject ()
		{
		}
	}
}
