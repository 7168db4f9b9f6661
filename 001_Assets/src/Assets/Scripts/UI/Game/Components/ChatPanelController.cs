/*
 * Runs the in-game chat panel. The chat button shows or hides the panel, and each phrase or smiley
 * control reports its clicks here. A click toggles the panel, sends a GameChatMessage to the
 * server through PokerApp, and raises ChatPhraseUsed or SmilyFaceUsed at once, without waiting for
 * the reply. Handlers are subscribed in OnStart and removed in OnReleaseResources. A failed send
 * either reconnects or returns to the lobby.
 */
using System;
using System.Linq;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.Chat;
using UnityEngine;

namespace PokerKO.UI.Game.Components
{
	public sealed class ChatPanelController : MGComponent
	{
		public event Action<ChatPhraseType> ChatPhraseUsed;
		public event Action<SmileyFaceType> SmilyFaceUsed;

		#region Unity Scene variables
		[SerializeField] private ChatPhraseController[] _chatPhraseControllers;
		[SerializeField] private SmileyFaceController[] _smileyFaceControllers;
		
		[SerializeField] private PokerKO.UI.Components.TextedButton _chatButton;
		[SerializeField] private GameObject _main;
		#endregion

		public PokerKO.UI.Components.TextedButton ChatButton
		{
			get { return _chatButton; }
		}
		

		protected override void OnStart()
		{
			base.OnStart();
		
			_chatButton.Text.text = AppConfig.TextsConfig.Config.GameSceneStrings.Chat;
			_chatButton.Button.PointerClick.AddListener(OnChatButtonClicked);

			foreach (var chatPhraseController in _chatPhraseControllers)
			{
				chatPhraseController.ChatPhraseClicked += OnChatPhraseClicked;
			}

			foreach (var smileyFace in _smileyFaceControllers)
			{
				smileyFace.SmilyFaceClicked += OnSmilyFaceClicked;
			}
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();

			_chatButton.Button.PointerClick.RemoveAllListeners();

			// Destroyed Unity objects compare equal to null, so this filter skips controllers that
			// are already gone when the panel is released.
			foreach (var chatPhraseController in _chatPhraseControllers.Where(c => null != c))
			{
				chatPhraseController.ChatPhraseClicked -= OnChatPhraseClicked;
			}

			foreach (var smileyFaceController in _smileyFaceControllers.Where(c => null != c))
			{
				smileyFaceController.SmilyFaceClicked -= OnSmilyFaceClicked;
			}
		}

		#region UI handlers
		
		private void OnChatButtonClicked()
		{
			SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
			ToggleActive();
		}

		private void ToggleActive()
		{
			_main.SetActive(!_main.activeSelf);
		}

		private void OnChatPhraseClicked(ChatPhraseType type)
		{
			SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
			ToggleActive();
			// The local event below fires as soon as the request is started. Listeners therefore
			// see the phrase even if the send later fails.
			var gameChatMessage = new GameChatMessage(type);
			var remoteCommand = PokerApp.Instance.Execute(OperationCode.ChatMessage, gameChatMessage);
			remoteCommand.AddResponder(new Responder<PokerRemoteCommand>(OnChatMessageSuccess, OnChatMessageFault));
			ActionUtils.SafeInvoke(ChatPhraseUsed, type);
		}

		private void OnSmilyFaceClicked(SmileyFaceType type)
		{
			SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
			ToggleActive();
			var gameChatMessage = new GameChatMessage(type);
			var remoteCommand = PokerApp.Instance.Execute(OperationCode.ChatMessage, gameChatMessage);
			remoteCommand.AddResponder(new Responder<PokerRemoteCommand>(OnChatMessageSuccess, OnChatMessageFault));
			ActionUtils.SafeInvoke(SmilyFaceUsed, type);
		}

		private void OnChatMessageSuccess(PokerRemoteCommand command)
		{
		}

		private void OnChatMessageFault(PokerRemoteCommand command)
		{
			// && binds tighter than ||, so this reads: (no response while the game scene is
			// current) or (a response whose code is InvalidGameId). With no response the
			// connection is retried. An invalid game id leaves the game for the lobby. Any other
			// fault is ignored.
			if (UIManager.CurrentSceneController is GameSceneController && command.Response == null
				|| command.Response != null && command.Response.ReturnCode == PokerReturnCode.InvalidGameId)
			{
				if (command.Response == null)
				{
					PokerApp.Instance.Connect();
				}
				else
				{
					Debug.Log($"ChatPanelController.OnChatMessageFault, response = {JSonSerializer.Serialize(command.Response, true)}");
					UIManager.Load(typeof(Lobby.LobbySceneController));
				}
			}
		}
		
		#endregion
	}
}
