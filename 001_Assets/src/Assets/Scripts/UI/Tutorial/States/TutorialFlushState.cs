/*
 * Tutorial step showing the primary-hand prompt with the flush text, with a single arrow on row
 * index 4.
 */
using PokerKO.UI.Game;

namespace PokerKO.UI.Tutorial.States
{
    public sealed class TutorialFlushState : SimpleTutorialState
    {
        public TutorialFlushState() : base(AppConfig.TextsConfig.Config.TutorialStrings.SelectPrimaryHandFirstLine,
            AppConfig.TextsConfig.Config.TutorialStrings.Flush)
        {
        }

        protected override int[] GetActiveArrowRows()
        {
            // A new array is returned on each call.
            int[] rows = {4};

            return rows;
        }
    }
}
