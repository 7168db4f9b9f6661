/*
 * Turn settings for the tutorial opponent: the turn limit comes from the tutorial turn-duration
 * config value, and the turn timer is always shown.
 */
using PokerKO.UI.Game.CardPlayer.Strategies;

namespace PokerKO.UI.Tutorial.Game.CardPlayer.Strategies
{
    public class TutorialEnemyCardPlayerStrategy : EnemyCardPlayerStrategy
    {
        public override int GetMaxTurnDuration()
        {
            return AppConfig.GameConfig.MaxTutorialTurnDuration;
        }

        public override bool TurnTimeVisualizationEnabled()
        {
            return true;
        }
    }
}
