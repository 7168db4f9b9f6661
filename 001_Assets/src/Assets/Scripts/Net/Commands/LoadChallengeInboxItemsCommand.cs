/*
 * Loads one page of game challenges from the server, starting at StartIndex. Each challenge
 * becomes an inbox item whose sender carries the name, avatar, ring and online state.
 */
using System.Collections.Generic;
using SyroLio.Core;
using PokerKO.Domain;
using PokerKO.Net.Messages.LoadGameChallenges;
using PokerKO.UI.Game;

namespace PokerKO.Net.Commands
{
	public sealed class LoadChallengeInboxItemsCommand : LoadItemsCommand<InboxChallengeItem>
	{
		public LoadChallengeInboxItemsCommand() : base()
		{
		}

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);

			// Requests PageSize + 1 entries, so a page size of 10 asks for 11.
			MonoSingleton<PokerApp>.Instance.Execute(OperationCode.LoadGameChallenges, new LoadGameChallengesMessage(StartIndex, PageSize + 1))
				.AddResponder(new Responder<PokerRemoteCommand>(OnLoadSuccess, OnLoadFault));
		}
		private void OnLoadSuccess(PokerRemoteCommand obj)
		{
			var loadGameChallengesResponseMessage = obj.ResponseMessage as LoadGameChallengesResponseMessage;

			var result = new List<InboxChallengeItem>();

			var challenges = loadGameChallengesResponseMessage.Challenges;

			foreach (var challenge in challenges)
			{
				var inboxUser = new InboxUser
				{
					Id = challenge.Sender.Id,
					UserName = challenge.Sender.Name,
					Avatar = new AvatarInfo(challenge.Sender.Avatar, challenge.Sender.PictureUrl),
					Ring = new Ring(challenge.Sender.Ring, challenge.Sender.RingLevel),
					IsOnline = challenge.IsOnline
				};

				// In this custom format the slashes and colons are replaced by the current
				// culture's date and time separators, so the text can differ between machines.
				result.Add(new InboxChallengeItem(challenge.GameChallenge.Id, inboxUser, challenge.GameChallenge.Date.ToString("yyyy/MM/dd HH:mm:ss")));					
			}

			// The total comes from the server's TotalCount, not from the number of items in this
			// reply.
			SetResult(loadGameChallengesResponseMessage.TotalCount, result);
		}

		private void OnLoadFault(PokerRemoteCommand obj)
		{
			FinishCommand(false);
		}
	}
}
