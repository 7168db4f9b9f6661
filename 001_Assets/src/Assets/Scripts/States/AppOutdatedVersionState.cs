/*
 * Application state that only shows the outdated-version popup when started and closes it when its
 * resources are released; it makes no state transition of its own.
 */
using PokerKO.UI.Components;
using PokerKO.UI.Game;
using PokerKO.UI.Lobby.Components;

using DG.Tweening;

namespace PokerKO.States
{
    public sealed class AppOutdatedVersionState : AppState
    {
        private PopUpWindowController _outdatedVersionPopUp;

        public AppOutdatedVersionState()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _outdatedVersionPopUp = PopUpController.Instance.CreatePopUp<OutdatedVersionWindowController>();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            // Covers a release that happens before OnStart has created the popup.
            if (null != _outdatedVersionPopUp)
            {
                _outdatedVersionPopUp.Close();
            }
        }
    }
}
