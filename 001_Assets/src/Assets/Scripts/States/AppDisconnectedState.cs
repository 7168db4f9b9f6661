namespace PokerKO.States
{
    // The connection to the server dropped: log in again shortly (AppLoginState shows the connection window).
    public sealed class AppDisconnectedState : AppState
    {
        /// <summary>
        /// Seconds to wait before handing over to the login state.
        /// </summary>
        private const float kReconnectDelay = 1f;

        public AppDisconnectedState()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // Stays logged out until the login state succeeds.
            Controller.IsLoggedIn = false;
            ScheduleUpdate(kReconnectDelay);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            Controller.ApplyLoginState();
        }
    }
}
