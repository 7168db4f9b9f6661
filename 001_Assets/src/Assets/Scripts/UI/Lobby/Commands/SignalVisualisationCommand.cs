/*
 * Animates an array of icons as one lit arc bouncing back and forth, such as a signal indicator.
 * Init disables every icon but the first and schedules an update every 0.5 s. Each update turns
 * off the current icon and lights its neighbour, reversing direction at either end.
 */
using SyroLio.Core;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Commands
{
    public sealed class SignalVisualisationCommand : StateCommand
    {
        private const float kDelayBetweenArcs = 0.5f;

        private Image[] _signalIcons;

        /// <summary>
        /// Index of the single enabled icon.
        /// </summary>
        private int _currentArcIndex;

        private bool _isForwardDirection;

        public SignalVisualisationCommand()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // args[0] must be an Image array; Init lights element 0, so it must not be empty.
            _signalIcons = (Image[]) args[0];

            Init();
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            // Direction flips whenever the index is at either end. It starts backward, so the
            // first update at index 0 turns it forward; three icons light 0, 1, 2, 1, 0, 1 and so
            // on.
            if (_currentArcIndex == _signalIcons.Length - 1 || _currentArcIndex == 0)
            {
                _isForwardDirection = !_isForwardDirection;
            }

            _signalIcons[_currentArcIndex].enabled = false;

            if (_isForwardDirection)
            {
                _currentArcIndex++;
            }
            else
            {
                _currentArcIndex--;
            }

            _signalIcons[_currentArcIndex].enabled = true;
        }

        private void Init()
        {
            _currentArcIndex = 0;
            _isForwardDirection = false;

            foreach (Image signal in _signalIcons)
            {
                signal.enabled = false;
            }

            _signalIcons[0].enabled = true;

            ScheduleUpdate(kDelayBetweenArcs, true);
        }
    }
}
