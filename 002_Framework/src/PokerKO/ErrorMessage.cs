/*
 * A response carrying an ErrorCode at index 0x00, sent as the enum name.
 */
using PokerKO.Net.Messages;

namespace PokerKO
{
	public sealed class ErrorMessage : ResponseMessage
	{
		[Field (0x00)]
		public ErrorCode Code;
		
		public ErrorMessage ()
		{
		}

		public ErrorMessage (ErrorCode code)
		{
			Code = code;
		}
	}
}
