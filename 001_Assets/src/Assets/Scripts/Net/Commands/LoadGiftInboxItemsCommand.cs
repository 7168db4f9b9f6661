/*
 * Loads one page of gift inbox entries from the server and turns each returned gift into an
 * InboxItem. Each sender becomes an InboxUser, always marked offline. The page is then handed to
 * SetResult along with the server's total count, so paging can extend past this page.
 */
namespace PokerKO.Net.Commands
{
	using SyroLio.Core;
	using PokerKO.Domain;
	using PokerKO.Net.Messages.Gifts;
	using System.Collections.Generic;

	public sealed class LoadGiftInboxItemsCommand : LoadItemsCommand<InboxItem>
	{
		#region Constructors
		public LoadGiftInboxItemsCommand()
		{
		}
		#endregion
		
		#region State handling
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			// Asks for PageSize + 1 gifts because the result keeps the inclusive range StartIndex
			// through StartIndex + PageSize.
			PokerApp.Instance
				.Execute(OperationCode.GetGifts, new GetGiftsMessage(StartIndex, PageSize + 1))
					.AddResponder(new Responder<PokerRemoteCommand>(OnLoadSuccess, OnLoadFault));
		}
		#endregion
		
		private void OnLoadSuccess(PokerRemoteCommand obj)
		{
			var response = obj.ResponseMessage as GetGiftsResponseMessage;
			
			List<InboxItem> items = new List<InboxItem>();
			foreach(GiftVO giftVO in response.Gifts)
			{
				InboxUser inboxUser = new InboxUser
				{
					Id = giftVO.Person.Id,
					UserName = giftVO.Person.Name,
					Avatar = new AvatarInfo(giftVO.Person.Avatar, giftVO.Person.PictureUrl),
					Ring = new Ring(giftVO.Person.Ring, giftVO.Person.RingLevel),
					IsOnline = false,
				};
				
				// Request entries are built without a chip amount. Other gifts carry their chips.
				if(giftVO.Gift.IsRequest)
				{
					InboxItem inboxItem = new InboxItem(inboxUser);
					inboxItem.Id = giftVO.Gift.Id;
					items.Add(inboxItem);
				}
				else
				{
					InboxItem inboxItem = new InboxItem(inboxUser, giftVO.Gift.Chips);
					inboxItem.Id = giftVO.Gift.Id;
					items.Add(inboxItem);
				}
			}
			
			SetResult(response.TotalCount, items);
		}
		
		private void OnLoadFault(PokerRemoteCommand obj)
		{
			FinishCommand(false);
		}
	}
}
