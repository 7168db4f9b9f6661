using SyroLio.Core;
using PokerKO.Net.Commands;

namespace PokerKO.Net
{
	// What the game logs of a message or a remote command: its JSON.
	public static class SerializeExtensions
	{
		/// <summary>
		/// The whole message is written as JSON; pretty asks for indented output instead of a
		/// single line.
		/// </summary>
		public static string Serialize(this TransferObject transferObject, bool pretty)
		{
			return JSonSerializer.Serialize(transferObject, pretty);
		}

		// the command's answer: the response and the message it carried
		public static string Serialize(this PokerRemoteCommand command, bool pretty)
		{
			// Only these three fields go into the JSON, so the log shows the command's outcome and
			// not the rest of its state.
			return JSonSerializer.Serialize(new { command.FinishedWithSuccess, command.Response, command.ResponseMessage }, pretty);
		}
	}
}
