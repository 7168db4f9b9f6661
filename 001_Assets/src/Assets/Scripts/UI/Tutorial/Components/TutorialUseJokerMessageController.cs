/*
 * Fills two text lines from the configured joker strings when it starts. It has no button or event
 * of its own.
 */
using SyroLio.UI;
using UnityEngine.UI;

namespace PokerKO.UI.Tutorial.Components
{
    public sealed class TutorialUseJokerMessageController : MGComponent
    {
        [UnityEngine.SerializeField]
        private Text _firstLineText;

        [UnityEngine.SerializeField]
        private Text _secondLineText;

        protected override void OnStart()
        {
            base.OnStart();

            _firstLineText.text = AppConfig.TextsConfig.Config.TutorialStrings.UserJokerFirstLine;
            _secondLineText.text = AppConfig.TextsConfig.Config.TutorialStrings.UserJokerSecondLine;
        }
    }
}
