/*
 * Application state for the connected, usable app. While active it listens for the PokerApp
 * Disconnected event and switches to AppDisconnectedState when it fires. For accounts with a
 * permission level above zero it also runs DiagnosticCommand.
 */
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI.Diagnostics;
using PokerKO.Net;
using PokerKO.UI.Debugs;

namespace PokerKO.States
{
    [DebugPanel]
    [FPSCounter(DiagnosticColor.Blue)]
    public sealed class AppReadyState : AppState
    {
        public AppReadyState()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            MonoSingleton<PokerApp>.Instance.Disconnected += OnDisconnected;

            if (Controller.Model.AccountPermissionLevel > 0)
            {
                Controller.StateMachine.Execute<DiagnosticCommand>(this);
            }
        }

        private void OnDisconnected()
        {
            Controller.StateMachine.ApplyState<AppDisconnectedState>();
        }

        protected override void OnReleaseResources()
        {
            // Unsubscribes so that a disconnect after this state is released does not call
            // OnDisconnected on it.
            MonoSingleton<PokerApp>.Instance.Disconnected -= OnDisconnected;

            base.OnReleaseResources();
        }
    }
}
