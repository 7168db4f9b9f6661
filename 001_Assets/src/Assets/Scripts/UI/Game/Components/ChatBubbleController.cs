/*
 * Shows a chat bubble holding either a configured phrase or a smiley image; each method activates
 * the bubble and clears the other kind of content.
 */
using SyroLio.UI;
using SyroLio.UI.Atlas;
using PokerKO.Net.Messages.Chat;
using PokerKO.UI.Components;
using PokerKO.UI.Game.CardPlayer;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
    public sealed class ChatBubbleController : MGComponent
	{
        [SerializeField]
        private Text _text;
        [SerializeField]
        private ExtendedImage _image;

        public ChatBubbleController()
        {
        }

        public void ShowText(ChatPhraseType chatPhrase)
        {
            gameObject.SetActive(true);
            _image.Image.enabled = false;
            // The text comes from the config phrase map keyed by phrase type.
            _text.text = AppConfig.TextsConfig.Config.ChatPhraseMap[chatPhrase];
        }

        public void ShowSmileFace(SmileyFaceType smileyFace)
        {
            gameObject.SetActive(true);
            _text.text = string.Empty;
            _image.Image.enabled = true;
            // The sprite is loaded from Resources by the smiley's enum name.
            _image.Image.sprite = Resources.Load<Sprite>(smileyFace.ToString());
        }
	}
}
