/*
 * Two profile update requests: one sets the avatar, name, ring and ring level, and the other sets
 * only the name.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages.UpdatePersonProfile
{
	public sealed class UpdatePersonProfileMessage : NetworkMessage
	{
		[Field (0x00)]
		public AvatarType Avatar;
		
		[Field (0x01)]
		public string Name;
		
		[Field (0x02)]
		public GameType Ring;

		[Field (0x03)]
		public int RingLevel;
		
		public UpdatePersonProfileMessage ()
		{
		}

		/// <summary>
		/// Parameter order differs from field index order: name comes first but is stored at 0x01.
		/// </summary>
		public UpdatePersonProfileMessage (string name, AvatarType avatar, GameType ring, int ringLevel)
		{
			Name = name;
			Avatar = avatar;
			Ring = ring;
			RingLevel = ringLevel;
		}
	}

	public sealed class UpdatePersonNameMessage : NetworkMessage
	{
		[Field (0x00)]
		public string Name;
		
		public UpdatePersonNameMessage ()
		{
		}

		public UpdatePersonNameMessage (string name)
		{
			Name = name;
		}

	}
}
