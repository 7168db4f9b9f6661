/*
 * Base of every network message. The constructor stores the concrete type's full name at 0xFF and
 * a fresh GUID at 0xFE, and Deserialize reads that name back to pick which type to build from a
 * received field map.
 */
using System;
using System.Collections.Generic;

namespace PokerKO.Net.Messages
{
	public abstract class NetworkMessage : TransferObject
	{
		public const byte FIELD_MESSAGE_TYPE = 0xFF;
		public const byte FIELD_MESSAGE_ID = 0xFE;

		[Field(FIELD_MESSAGE_TYPE)]
		public string MessageType;
		
		[Field(FIELD_MESSAGE_ID)]
		public string Id;
  
		public NetworkMessage ()
		{
			MessageType = GetType().FullName;
			Id = Guid.NewGuid().ToString();
		}

		public static NetworkMessage Deserialize(Dictionary<byte, object> data) {
			if (!data.ContainsKey(FIELD_MESSAGE_TYPE)) {
				throw new Exception("Message type field not found");
			}

			var messageTypeName = (string)data[FIELD_MESSAGE_TYPE];
			var messageType = messageTypeName == null ? null : Type.GetType(messageTypeName);
			// Only a concrete NetworkMessage type is built. A name without an assembly resolves
			// only in the calling assembly or the core library.
			if (messageType == null || messageType.IsAbstract || !typeof(NetworkMessage).IsAssignableFrom(messageType)) {
				throw new Exception("Unknown message type");
			}
			return (NetworkMessage) TransferObject.Deserialize(messageType, data);
		}
	}
}
