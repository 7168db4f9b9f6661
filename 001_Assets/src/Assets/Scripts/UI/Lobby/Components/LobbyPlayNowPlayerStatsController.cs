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
			string text = UIService.FormColoredString(model.Stats.Level.ToString(), this._levelColor);
			this._level.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.QuickPlayStrings.Level, text, this._levelCaptionColor);
			string text2 = string.Format(AppConfig.StringsConfig.kWinLossFormat, UIService.FormatNumberByThousands(model.Stats.Victories), UIService.FormatNumberByThousands(model.Stats.Losses));
			this._winLoss.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.QuickPlayStrings.WinLoss, text2, AppConfig.ColorsConfig.Cyan);
			string text3 = string.Format(AppConfig.StringsConfig.kWinLossFormat, UIService.FormatNumberByThousands(model.Stats.KOVictories), UIService.FormatNumberByThousands(model.Stats.KOLosses));
			this._perfectWinLoss.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.QuickPlayStrings.PerfectWinLoss, text3, AppConfig.ColorsConfig.Cyan);
			string text4 = UIService.FormatNumberByThousands(model.Stats.Chips);
			this._chips.text = UIService.FormTextWithCaption(AppConfig.TextsConfig.Config.ProfileStrings.Chips, text4, AppConfig.ColorsConfig.Cyan);
		}
	}
}
