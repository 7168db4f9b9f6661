/*
 * Base for replies, adding an optional text Message at index 0xFD.
 */
namespace PokerKO.Net.Messages
{
	public class ResponseMessage : NetworkMessage
	{
		[Field (0xfd)]
		public string Message;
		
		public ResponseMessage ()
		{
		}

		public ResponseMessage (string message)
		{
			Message = message;
		}
	}
}
