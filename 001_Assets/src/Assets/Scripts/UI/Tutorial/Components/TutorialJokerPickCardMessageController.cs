/*
 * Tutorial message about picking a joker card; on start it fills its two text lines from the
 * tutorial strings and has no other behavior.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Tutorial.Components
{
    public sealed class TutorialJokerPickCardMessageController : MGComponent
    {
        [SerializeField] private Text _firstLineText;
        [SerializeField] private Text _secondLineText;

        protected override void OnStart()
        {
            base.OnStart();
            _firstLineText.text = AppConfig.TextsConfig.Config.TutorialStrings.JokerPickCardFirstLine;
            _secondLineText.text = AppConfig.TextsConfig.Config.TutorialStrings.JokerPickCardSecondLine;
        }
    }
}
