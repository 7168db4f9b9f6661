/*
 * Fills the play-now stats panel from a user model. It sets the coloured level with its caption,
 * the win/loss and KO win/loss records, and the chip count. Counts are formatted by thousands
 * without a decimal place. Captions come from the quick-play strings, except the chips caption,
 * which comes from the profile strings.
 */
using UnityEngine;
using UnityEngine.UI;
using PokerKO.Domain;
using PokerKO.UI.Components;

namespace PokerKO.UI.Lobby.Components
{
	public sealed class LobbyPlayNowPlayerStatsController : PlayerStatsController
	{
		[SerializeField]
		private Text _chips;

		public LobbyPlayNowPlayerStatsController()
		{
		}

		protected override void OnModelChanged(ExtendedUser model)
		{
			string levelText = UIService.FormColoredString(model.Stats.Level.ToString(), this._levelColor);
			this._level.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.QuickPlayStrings.Level, levelText, this._levelCaptionColor);
			string winLoss = string.Format(AppConfig.StringsConfig.kWinLossFormat, UIService.FormatNumberByThousands(model.Stats.Victories), UIService.FormatNumberByThousands(model.Stats.Losses));
			this._winLoss.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.QuickPlayStrings.WinLoss, winLoss, AppConfig.ColorsConfig.Cyan);
			// The perfect record uses the KO victory and loss counts in the same format as the
			// plain record.
			string perfectWinLoss = string.Format(AppConfig.StringsConfig.kWinLossFormat, UIService.FormatNumberByThousands(model.Stats.KOVictories), UIService.FormatNumberByThousands(model.Stats.KOLosses));
			this._perfectWinLoss.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.QuickPlayStrings.PerfectWinLoss, perfectWinLoss, AppConfig.ColorsConfig.Cyan);
			string chips = UIService.FormatNumberByThousands(model.Stats.Chips);
			this._chips.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.ProfileStrings.Chips, chips, AppConfig.ColorsConfig.Cyan);
		}
	}
}
