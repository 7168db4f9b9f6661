/*
 * A ping request carrying the sender's ticks; the response echoes them and adds the server's UTC
 * ticks, taken when the response is constructed.
 */
using System;

namespace PokerKO.Net.Messages.Ping
{
	public sealed class PingMessage : NetworkMessage
	{
		[Field (0x00)]
		public long Ticks;
	
		public PingMessage ()
		{
		}

		public PingMessage (long ticks)
		{
			Ticks = ticks;
		}
	}

	public sealed class PingResponseMessage : NetworkMessage
	{
		[Field (0x00)]
		public long Ticks;
		
		[Field (0x01)]
		public long ServerTicks;

		public PingResponseMessage ()
		{
		}

		public PingResponseMessage (PingMessage requestMessage)
		{
			Ticks = requestMessage.Ticks;
			ServerTicks = DateTime.UtcNow.Ticks;
		}
	}
}
