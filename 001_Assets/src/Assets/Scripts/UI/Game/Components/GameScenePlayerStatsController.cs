/*
 * Fills the game scene's player stats panel from a user model. The level number is colored and
 * placed under a level caption. Two win/loss lines follow, one for victories and losses and one
 * for KO victories and losses, each with thousands-formatted counts and a cyan value color.
 */
using PokerKO.Domain;
using PokerKO.UI.Components;

namespace PokerKO.UI.Game.Components
{
    public sealed class GameScenePlayerStatsController : PlayerStatsController
    {
        protected override void OnModelChanged(ExtendedUser model)
        {
            string lvl = UIService.FormColoredString(model.Stats.Level.ToString(), _levelColor);
            _level.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.GameSceneStrings.Level, lvl, _levelCaptionColor);
            // Both lines share kWinLossFormat; only their counts and captions differ.
            string winLossString = string.Format(
                AppConfig.StringsConfig.kWinLossFormat,
                UIService.FormatNumberByThousands(model.Stats.Victories), UIService.FormatNumberByThousands(model.Stats.Losses));

            _winLoss.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.GameSceneStrings.WinLoss, winLossString, AppConfig.ColorsConfig.Cyan);

            string perfectWinLossString = string.Format(
                AppConfig.StringsConfig.kWinLossFormat,
                UIService.FormatNumberByThousands(model.Stats.KOVictories), UIService.FormatNumberByThousands(model.Stats.KOLosses));

            _perfectWinLoss.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.GameSceneStrings.PerfectWinLoss, perfectWinLossString, AppConfig.ColorsConfig.Cyan);
        }
    }
}
