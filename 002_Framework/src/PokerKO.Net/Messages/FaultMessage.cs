namespace PokerKO.Net.Messages
{
	// the answer of an operation the server refused
	public sealed class FaultMessage : ResponseMessage
	{
		public FaultMessage ()
		{
		}
	}
}
