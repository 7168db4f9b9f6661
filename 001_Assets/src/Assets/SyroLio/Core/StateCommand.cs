using UnityEngine;

namespace SyroLio.Core
{
    // A command (or a state of a StateMachine): OnStart(args) begins it, FinishCommand ends it, releasing its resources
    // and calling the responders of its AsyncToken (result on success, fault on failure); Terminate stops it.
    public class StateCommand : MonoCommand, IAsyncTokenContainer<StateCommand>
    {
        private readonly AsyncToken<StateCommand> _asyncToken = new AsyncToken<StateCommand>();

        private bool _updateScheduled;
        private bool _updateRepeats;
        private float _updateInterval;
        private float _nextUpdateTime;

        public StateCommand()
        {
        }

        public AsyncToken<StateCommand> AsyncToken
        {
            get { return _asyncToken; }
        }

        public bool IsRunning { get; private set; }

        public bool FinishedWithSuccess { get; private set; }

        internal override void Run(object[] args)
        {
            IsRunning = true;
            OnStart(args);
        }

        protected virtual void OnStart(object[] args)
        {
        }

        protected virtual void OnReleaseResources()
        {
        }

        protected virtual void OnScheduledUpdate()
        {
        }

        // OnScheduledUpdate is called once after the interval (0: next frame), or every interval when repeating.
        protected void ScheduleUpdate()
        {
            ScheduleUpdate(0f, false);
        }

        protected void ScheduleUpdate(float interval)
        {
            ScheduleUpdate(interval, false);
        }

        protected void ScheduleUpdate(float interval, bool repeat)
        {
            _updateScheduled = true;
            _updateRepeats = repeat;
            _updateInterval = interval;
            _nextUpdateTime = Time.time + interval;
        }

        protected void UnscheduleUpdate()
        {
            _updateScheduled = false;
        }

        protected void FinishCommand()
        {
            FinishCommand(true);
        }

        protected void FinishCommand(bool success)
        {
            if (!IsRunning)
            {
                return;
            }

            FinishedWithSuccess = success;
            Stop();

            if (success)
            {
                _asyncToken.SetResult(this);
            }
            else
            {
                _asyncToken.SetFault(this);
            }
        }

        public void Terminate()
        {
            Terminate(false);
        }

        // Stops the command; its responders are called (with a fault) only when asked.
        public void Terminate(bool notifyResponders)
        {
            if (notifyResponders)
            {
                FinishCommand(false);
            }
            else if (IsRunning)
            {
                Stop();
            }
        }

        private void Stop()
        {
            IsRunning = false;
            _updateScheduled = false;
            OnReleaseResources();
            DestroyCommand();
        }

        private void Update()
        {
            if (!IsRunning || !_updateScheduled || Time.time < _nextUpdateTime)
            {
                return;
            }

            if (_updateRepeats)
            {
                _nextUpdateTime = Time.time + _updateInterval;
            }
            else
            {
                _updateScheduled = false;
            }

            OnScheduledUpdate();
        }

        private void OnDestroy()
        {
            // the object went away under a running command (e.g. a scene change)
            if (IsRunning)
            {
                IsRunning = false;
                _updateScheduled = false;
                OnReleaseResources();
            }
        }
    }
}
