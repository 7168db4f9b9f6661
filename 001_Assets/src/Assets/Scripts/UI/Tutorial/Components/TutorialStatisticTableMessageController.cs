/*
 * Fills two tutorial text lines from the configured strings when it starts, and raises Closed when
 * the close button is clicked. The click listener is added in OnStart and removed in
 * OnReleaseResources, so the pair keeps the button from calling back into a released component.
 */
using System;
using SyroLio.UI;
using PokerKO.UI.Components;
using UnityEngine.UI;

namespace PokerKO.UI.Tutorial.Components
{
    public sealed class TutorialStatisticTableMessageController : MGComponent
    {
        [UnityEngine.SerializeField]
        private Text _firstLine;

        [UnityEngine.SerializeField]
        private Text _secondLine;

        [UnityEngine.SerializeField]
        private ExtendedButton _closeButton;

        public event Action Closed;

        protected override void OnStart()
        {
            base.OnStart();

            _firstLine.text = AppConfig.TextsConfig.Config.TutorialStrings.StatisticsFirstLine;
            // Both lines are set on every start, so the configured strings must be loaded before
            // this component starts.
            _secondLine.text = AppConfig.TextsConfig.Config.TutorialStrings.StatisticsSecondLine;

            _closeButton.PointerClick.AddListener(OnClosedClicked);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _closeButton.PointerClick.RemoveListener(OnClosedClicked);
        }

        private void OnClosedClicked()
        {
            ActionUtils.SafeInvoke(Closed);
        }
    }
}
