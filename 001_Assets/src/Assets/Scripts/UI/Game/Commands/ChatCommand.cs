/*
 * Shows one chat bubble for 1.5 seconds. A bubble is created from the prefab factory, parented at
 * the given spot and filled with either a phrase or a smiley. When the scheduled delay ends the
 * command finishes, and the bubble is destroyed on release.
 */
using SyroLio.Core;
using PokerKO.Net.Messages.Chat;
using PokerKO.UI.Game.Components;
using UnityEngine;

namespace PokerKO.UI.Game.Commands
{
	public sealed class ChatCommand : StateCommand
	{
		private const float kChatBubbleDuration = 1.5f;

		private GameChatMessage _gameChatMessage;
		private ChatBubbleController _chatBubbleController;
		private Transform _chatBubbleSpot;

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);

			_chatBubbleSpot = (Transform) args[0];
			_gameChatMessage = (GameChatMessage) args[1];
			_chatBubbleController = SyroLio.UI.PrefabFactory.CreateInstance<ChatBubbleController>();
			// Passing false keeps the bubble's local layout under the spot. The next line then
			// centres it on the spot.
			_chatBubbleController.transform.SetParent(_chatBubbleSpot, false);
			_chatBubbleController.transform.localPosition = Vector3.zero;
			if (_gameChatMessage.IsChatPhrase)
			{
				_chatBubbleController.ShowText(_gameChatMessage.ChatPhraseType);
			}
			else
			{
				_chatBubbleController.ShowSmileFace(_gameChatMessage.SmileyFaceType);
			}

			ScheduleUpdate(kChatBubbleDuration);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			if (null != _chatBubbleController.gameObject)
			{
				Object.Destroy(_chatBubbleController.gameObject);
			}
		}

		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();

			FinishCommand(true);
		}
	}
}
