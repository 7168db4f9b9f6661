/*
 * Represents a user by Id, name and avatar. The parameterless constructor starts with empty
 * strings and no avatar type, the named constructor assigns a fresh GUID as Id, and UpdateProfile
 * overwrites all three from a server Person.
 */
using SyroLio.Core;
using System;

namespace PokerKO.Domain
{
	public class BasicUser : Observable
	{
		public string Id;
		public string UserName;
		public AvatarInfo Avatar;

		public BasicUser ()
		{
			Id = string.Empty;
			UserName = string.Empty;
			Avatar = new AvatarInfo (AvatarType.None, string.Empty);
		}

		public BasicUser (string userName, AvatarInfo avatar) 
		{
			Id = Guid.NewGuid().ToString();
			UserName = userName;
			Avatar = avatar;
		}

		/// <summary>
		/// Replaces Avatar with a new AvatarInfo built from the Person, whereas the SetNewAvatar
		/// overloads below only change Type and PictureUrl on the current Avatar.
		/// </summary>
		public virtual void UpdateProfile(Person player)
		{
			this.Id = player.Id;
			this.UserName = player.Name;
			Avatar = new AvatarInfo(player.Avatar, player.PictureUrl);
		}

		public void SetNewName(string newName)
		{
			UserName = newName;
		}

		public void SetNewAvatar(AvatarInfo newAvatarType)
		{
			Avatar.Type = newAvatarType.Type;
			Avatar.PictureUrl = newAvatarType.PictureUrl;
		}

		public void SetNewAvatar(AvatarType newAvatarSubType, string url)
		{
			Avatar.Type = newAvatarSubType;
			Avatar.PictureUrl = url;
		}
		/// <summary>
		/// Passing only a picture URL always sets the avatar type to Url.
		/// </summary>
		public void SetNewAvatar(string pictureUrl)
		{
			Avatar.Type = AvatarType.Url;
			Avatar.PictureUrl = pictureUrl;
		}
	}
}
