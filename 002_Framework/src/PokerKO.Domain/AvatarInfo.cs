/*
 * A serializable pair of avatar type and picture URL.
 */
using System;

namespace PokerKO.Domain
{
	[Serializable]
	public sealed class AvatarInfo
	{
		public AvatarType Type;
		public string PictureUrl;

		public AvatarInfo ()
		{
		}

		public AvatarInfo (AvatarType type, string pictureUrl)
		{
			Type = type;
			PictureUrl = pictureUrl;
		}
	}
}
