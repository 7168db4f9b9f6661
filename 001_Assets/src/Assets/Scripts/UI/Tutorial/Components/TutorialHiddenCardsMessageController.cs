/*
 * Tutorial message about hidden cards. On start it fills its text from the tutorial strings and
 * wires the close button, which is unwired again in OnReleaseResources.
 */
using SyroLio.UI;
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Tutorial.Components
{
    public sealed class TutorialHiddenCardsMessageController : MGComponent
    {
        [SerializeField] private Text _text;
        [SerializeField] private ExtendedButton _closeButton;

        protected override void OnStart()
        {
            base.OnStart();
            _text.text = AppConfig.TextsConfig.Config.TutorialStrings.HiddenCards;
            _closeButton.PointerClick.AddListener(OnCloseButtonClicked);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _closeButton.PointerClick.RemoveListener(OnCloseButtonClicked);
        }

        private void OnCloseButtonClicked()
        {
            if (null != gameObject)
            {
                // Destroys the whole game object, not just this component.
                Destroy(gameObject);
            }
        }
    }
}
