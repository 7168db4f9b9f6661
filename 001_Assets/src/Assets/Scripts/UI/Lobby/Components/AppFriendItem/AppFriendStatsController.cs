/*
 * Fills an app friend's stats panel with level, win/loss and KO win/loss, each shown as a caption
 * followed by colored text.
 */
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.UI.Components;
using UnityEngine;

namespace PokerKO.UI.Lobby.Components.AppFriendItem
{
    public sealed class AppFriendStatsController : PlayerStatsController
    {
        protected override void OnModelChanged(ExtendedUser model)
        {
            // The level digits take _levelColor, while the caption takes _levelCaptionColor.
            var levelText = UIService.FormColoredString(model.Stats.Level.ToString(), _levelColor);
            _level.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.GameSceneStrings.Level, levelText, _levelCaptionColor);

            // Both counts get thousands formatting before kWinLossFormat joins them, victories
            // first and then losses; the KO counts below follow the same path.
            var winLossString = string.Format(AppConfig.StringsConfig.kWinLossFormat, UIService.FormatNumberByThousands(model.Stats.Victories),
                UIService.FormatNumberByThousands(model.Stats.Losses));
            _winLoss.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.GameSceneStrings.WinLoss, winLossString, AppConfig.ColorsConfig.Cyan);

            var perfectWinLossString = string.Format(AppConfig.StringsConfig.kWinLossFormat, UIService.FormatNumberByThousands(model.Stats.KOVictories),
                UIService.FormatNumberByThousands(model.Stats.KOLosses));
            _perfectWinLoss.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.GameSceneStrings.PerfectWinLoss, perfectWinLossString, AppConfig.ColorsConfig.Cyan);
        }
    }
}
