/*
 * Pop-up telling the player the game is reconnecting to the table; the title and message come from
 * the pop-up arguments, and a window sound plays on open and on close.
 */
using UnityEngine;
using SyroLio.Core;
using SyroLio.Net.Facebook.Commands;
using SyroLio.Net.Facebook;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.UI.Components;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
    public class ReconnectingToTableWindowController : PopUpWindowController
    {
        [SerializeField]
        private Text _titleText;
        [SerializeField]
        private Text _messageText;

        protected override void OnPopUpStart(object[] args)
        {
            base.OnPopUpStart(args);
            // Callers must pass at least two non-null arguments: index 0 becomes the title and
            // index 1 the message.
            _titleText.text = args[0].ToString();
            _messageText.text = args[1].ToString();
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
        }

        protected override void OnClosed()
        {
            base.OnClosed();

            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
        }
    }
}
