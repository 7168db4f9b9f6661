/*
 * Turn settings for the tutorial user: the turn limit comes from the tutorial config value, the
 * last card is never played automatically, and the turn timer is always shown.
 */
using PokerKO.UI.Game.CardPlayer.Strategies;

namespace PokerKO.UI.Tutorial.Game.CardPlayer.Strategies
{
    public class TutorialUserCardPlayerStrategy : UserCardPlayerStrategy
    {
        public override int GetMaxTurnDuration()
        {
            return AppConfig.GameConfig.MaxTutorialTurnDuration;
        }

        public override bool LastCardAutoturnEnabled()
        {
            return false;
        }

        public override bool TurnTimeVisualizationEnabled()
        {
            return true;
        }
    }
}
