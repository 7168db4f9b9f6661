/*
 * One chat smiley button: its serialized face type is passed to SmilyFaceClicked whenever the
 * button is clicked, and its click listeners are cleared on release.
 */
using System;
using SyroLio.Core;
using SyroLio.Net.Facebook.Commands;
using SyroLio.Net.Facebook;
using SyroLio.UI;
using PokerKO.Net.Messages.Chat;
using PokerKO.UI.Components;
using UnityEngine;

namespace PokerKO.UI.Game.Components
{
    public sealed class SmileyFaceController : MGComponent
    {
        [SerializeField]
        private ExtendedButton _button;
        [SerializeField]
        private SmileyFaceType _smileyFaceType;

        public event Action<SmileyFaceType> SmilyFaceClicked;

        protected override void OnStart()
        {
            base.OnStart();
            _button.PointerClick.AddListener(OnButtonClicked);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _button.PointerClick.RemoveAllListeners();
        }   

        private void OnButtonClicked()
        {
            // Each instance sends only its own _smileyFaceType, so one handler can serve several
            // smiley buttons.
            SmilyFaceClicked.SafeInvoke(_smileyFaceType);
        }
    }
}
