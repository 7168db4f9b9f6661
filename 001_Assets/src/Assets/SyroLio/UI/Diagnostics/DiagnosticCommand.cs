using SyroLio.Core;
using UnityEngine;

namespace SyroLio.UI.Diagnostics
{
    // Runs the diagnostics named by the [Diagnostic...] attributes of the state given as argument, as long as that state runs.
    public sealed class DiagnosticCommand : StateCommand
    {
        private const float kLineHeight = 20f;

        private StateCommand _state;
        private DiagnosticAttribute[] _diagnostics;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _state = (StateCommand)args[0];
            _diagnostics = (DiagnosticAttribute[])_state.GetType().GetCustomAttributes(typeof(DiagnosticAttribute), true);
            foreach (var diagnostic in _diagnostics)
            {
                diagnostic.OnStart();
            }

            ScheduleUpdate(0f, true);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            // a released state (even destroyed) reads IsRunning false
            if (!_state.IsRunning)
            {
                FinishCommand(true);
                return;
            }

            foreach (var diagnostic in _diagnostics)
            {
                diagnostic.OnUpdate();
            }
        }

        private void OnGUI()
        {
            for (var i = 0; i < _diagnostics.Length; i++)
            {
                GUI.Label(new Rect(10f, 10f + i * kLineHeight, 300f, kLineHeight), _diagnostics[i].ToString());
            }
        }
    }
}
