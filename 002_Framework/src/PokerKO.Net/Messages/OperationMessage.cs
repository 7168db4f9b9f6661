/*
 * A concrete message with only the inherited type name and id.
 */
namespace PokerKO.Net.Messages
{
	public class OperationMessage : NetworkMessage
	{
		public OperationMessage ()
		{
		}
	}
}
