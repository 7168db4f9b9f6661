/*
 * A login request carrying the player ids, picture URL, email, device token and platform, and a
 * config version.
 */
using System;
using PokerKO.Domain;

namespace PokerKO.Net.Messages.Login
{
	public sealed class LoginMessage : NetworkMessage
	{
		[Field (0x00)]
		public string PlayerId;
	 
		[Field (0x01)]
		public string PlayerFacebookId;
	 
		[Field (0x02)]
		public string PictureUrl;

		[Field (0x03)]
		public string Email;
		
		[Field (0x04)]
		public string DeviceToken;

		[Field (0x05)]
		public DevicePlatform DevicePlatform;

		[Field (0x06)]
		public int ConfigVersion;
		
		public LoginMessage ()
		{
		}
		
		/// <summary>
		/// True when PlayerFacebookId is neither null nor empty; as a property it is not
		/// serialized.
		/// </summary>
		public bool IsFacebookPlayer {
			get {
				return !String.IsNullOrEmpty (PlayerFacebookId);
			}
		}
	}
}
