/*
 * Fills the profile stat texts from an ExtendedUser model every time it changes. Level, chips and
 * both win:loss rows are written for any model. The extended rows are written only when the model
 * is a PlayerProfile. _level, _winLoss, _perfectWinLoss and the level colors come from the base
 * PlayerStatsController.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using PokerKO.Domain;
using PokerKO.UI.Components;

namespace PokerKO.UI.Lobby.Components
{
	/// <summary>
	/// The player's full stats in the profile: level, chips, game, perfect game and hand wins:losses, wins in a row,
	/// chips won, highest win and tournament wins.
	/// </summary>
	public sealed class ExtendedPlayerStatsController : PlayerStatsController
	{
		/// <summary>
		/// These texts are written only for PlayerProfile models; for other models they keep
		/// whatever they showed before.
		/// </summary>
		[SerializeField]
		private Text _chips;
		[SerializeField]
		private Text _handsWinLoss;
		[SerializeField]
		private Text _consecutiveWins;
		[SerializeField]
		private Text _totalChipsWon;
		[SerializeField]
		private Text _highestWin;
		[SerializeField]
		private Text _tournamentWins;

		protected override void OnModelChanged(ExtendedUser model)
		{
			var strings = AppConfig.TextsConfig.Config.ProfileStrings;
			// The level number is colored with _levelColor and its caption with
			// _levelCaptionColor; every other row goes through WithCaption in cyan.
			var levelText = UIService.FormColoredString(model.Stats.Level.ToString(), this._levelColor);
			this._level.text = UIService.FormTextWithCaption(strings.Level, levelText, this._levelCaptionColor);
			this._chips.text = WithCaption(strings.Chips, UIService.FormatNumberByThousands(model.Stats.Chips));
			this._winLoss.text = WithCaption(strings.WinLoss, WinLoss(model.Stats.Victories, model.Stats.Losses));
			this._perfectWinLoss.text = WithCaption(strings.PerfectWinLoss, WinLoss(model.Stats.KOVictories, model.Stats.KOLosses));

			// A model that is not a PlayerProfile stops here, after the basic rows are filled.
			var profile = model as PlayerProfile;
			if (null == profile)
			{
				return;
			}

			var stats = profile.ExtendedStats;
			this._handsWinLoss.text = WithCaption(strings.HandsWinLoss, WinLoss(stats.HandsWon, stats.HandsLost));
			this._consecutiveWins.text = WithCaption(strings.ConsecutiveWins, UIService.FormatNumberByThousands(stats.ConsecutiveWins));
			this._totalChipsWon.text = WithCaption(strings.TotalChipsWon, UIService.FormatNumberByThousands(stats.TotalChipsWon));
			this._highestWin.text = WithCaption(strings.HighestWin, UIService.FormatNumberByThousands(stats.HighestWin));
			// Tournament wins are the sum of Victories over all tournament records, e.g. records
			// with 2 and 3 give 5; a null list gives 0.
			var tournamentWins = null == profile.TournamentStats ? 0 : profile.TournamentStats.Sum(r => r.Victories);
			this._tournamentWins.text = WithCaption(strings.TournamentWins, UIService.FormatNumberByThousands(tournamentWins));
		}

		private static string WinLoss(int wins, int losses)
		{
			// Both counts are formatted with thousands grouping and a decimal place, then inserted
			// into kWinLossFormat.
			return string.Format(AppConfig.StringsConfig.kWinLossFormat, UIService.FormatNumberByThousandsWithDecimalPlace(wins),
				UIService.FormatNumberByThousandsWithDecimalPlace(losses));
		}

		private static string WithCaption(string caption, string text)
		{
			return UIService.FormTextWithCaption(caption, text, AppConfig.ColorsConfig.Cyan);
		}
	}
}
