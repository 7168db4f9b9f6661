/*
 * Button that raises GameTypeSelected with the GameType set in the inspector. The click handler
 * removes all button listeners before raising the event, so a click fires at most once unless
 * OnStart attaches the handler again. OnReleaseResources clears the listeners too.
 */
using System;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.UI.Components;
using UnityEngine;

namespace PokerKO.UI.Lobby.Components
{
    public sealed class StartGameController : MGComponent
    {
        #region Inspector Fields

        [SerializeField]
        private GameType _gameType;
        
        [SerializeField]
        private ExtendedButton _button;

        #endregion

        #region Public API

        public event Action<GameType> GameTypeSelected;

        #endregion

        #region MonoBehaviour Implementation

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

        #endregion

        #region Private API

        private void OnButtonClicked()
        {
            // Clearing first stops repeated clicks from selecting the game again.
            _button.PointerClick.RemoveAllListeners();
            ActionUtils.SafeInvoke(GameTypeSelected, _gameType);
        }

        #endregion
    }
}
