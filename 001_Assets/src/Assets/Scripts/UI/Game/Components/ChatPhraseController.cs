/*
 * A preset chat phrase button that shows the text mapped to its serialized phrase type and, when
 * clicked, raises ChatPhraseClicked with that type.
 */
using System;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Net.Messages.Chat;
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
	public sealed class ChatPhraseController : MGComponent
	{
		public event Action<ChatPhraseType> ChatPhraseClicked;

		#region Unity Scene variables

		[SerializeField] private ExtendedButton _button;
		[SerializeField] private Text _text;
		[SerializeField] private ChatPhraseType _chatPhraseType;

		#endregion

		protected override void OnStart()
		{
			base.OnStart();
			_button.PointerClick.AddListener(OnButtonClicked);
			// The label is looked up in the texts config by the phrase type set in the scene, so
			// each button shows the phrase it sends.
			_text.text = AppConfig.TextsConfig.Config.ChatPhraseMap[_chatPhraseType];
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			_button.PointerClick.RemoveAllListeners();
		}

		private void OnButtonClicked()
		{
			ActionUtils.SafeInvoke(ChatPhraseClicked, _chatPhraseType);
		}
	}
}
