/*
 * Holds a Facebook user and its selection flag for one friend cell.
 */
using SyroLio.Net.Facebook.Domain;
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.NonAppFriendItem
{
	public sealed class NonAppFriendItemCellModel : TableCellModel
	{
		public bool IsSelected;

		public NonAppFriendItemCellModel()
		{
		}
		
		public NonAppFriendItemCellModel(FacebookUser facebookUser)
		{
			FacebookUser = facebookUser;
		}

		public FacebookUser FacebookUser { get; private set; }

		protected override void OnModelDataWasLoaded(params object[] data)
		{
			// The first loaded data item must be a FacebookUser, or the cast throws.
			FacebookUser = (FacebookUser)data[0];
		}
	}
}
