/*
 * Renders the player's level and win/loss record on the tournament screens by overriding the base
 * stats controller's model hook. The level number is coloured and then captioned. Victories and
 * losses are thousand-separated, put into the win/loss format and given a cyan caption.
 */
using PokerKO.Domain;
using PokerKO.UI.Components;
using UnityEngine;

namespace PokerKO.UI.Tournament.Components
{
    public sealed class TournamentPlayerStatsController : PlayerStatsController
    {
        /// <summary>
        /// The base method is not called, so only the level and win/loss texts are set here.
        /// </summary>
        protected override void OnModelChanged(ExtendedUser model)
        {
            string level = UIService.FormColoredString(model.Stats.Level.ToString(), _levelColor);
            _level.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.QuickPlayStrings.Level, level, _levelCaptionColor);

            string winLoss = string.Format(AppConfig.StringsConfig.kWinLossFormat, UIService.FormatNumberByThousands(model.Stats.Victories), UIService.FormatNumberByThousands(model.Stats.Losses));
            _winLoss.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.QuickPlayStrings.WinLoss, winLoss, AppConfig.ColorsConfig.Cyan);
        }
    }
}
