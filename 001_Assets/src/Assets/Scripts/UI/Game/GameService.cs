/*
 * Stateless helpers that change the shared player profile in AppModel: they consume a joker, push
 * the profile to the server, map a tournament type to its closed rows, and add experience with
 * level-ups.
 */
using System.Collections.Generic;

using SyroLio.Core;

using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.Debug;

namespace PokerKO.UI.Game
{
	public static class GameService
	{
		public static void ConsumeJoker()
		{
			AppModel.Instance.PlayerProfile.ConsumeJoker();
			AppModel.Instance.PlayerProfile.SetChanged();
		}

		public static AsyncToken<PokerRemoteCommand> UpdateRemoteProfile()
		{
			var profile = GameFactory.CreatePersonFromUser(AppModel.Instance.PlayerProfile);
			return PokerApp.Instance.UpdateProfile(profile);
		}

		/// <summary>
		/// Sends the profile through a raw UpdatePerson operation instead of going through
		/// PokerApp.UpdateProfile.
		/// </summary>
		public static AsyncToken<PokerRemoteCommand> UpdateProfileDebug()
		{
			var profile = GameFactory.CreatePersonFromUser(AppModel.Instance.PlayerProfile);
			return PokerApp.Instance.Execute(OperationCode.UpdatePerson, new UpdatePersonMessage(profile));
		}

		public static List<int> GetClosedRowsByTournamentType(GameType tournamentType)
		{
			switch (tournamentType)
			{
				case GameType.GoldenDragonCasino:
					return new List<int>() { 3 };
				case GameType.ArabicaPalaceCasino:
					return new List<int>() { 3 };
				case GameType.RedZarCasino:
					return new List<int>() { 3, 4 };
				case GameType.PyramidsCasino:
					return new List<int>() { 3, 4 };
				case GameType.RomeCasino:
					return new List<int>() { 4 };
				// Non-tournament types get an empty list. The 4 is only the initial capacity.
				default:
					return new List<int>(4);
			}
		}

		/// <summary>
		/// Example: a player at level 2 with 80 points gains 50, and ExperiencePointsForLevel[2] is
		/// 100. The total of 130 meets the 100, so 30 is kept, the level becomes 3 and levelUps is
		/// [3]. The loop then tests against ExperiencePointsForLevel[3]. A player already at
		/// MaxLevel returns with an empty list and no change.
		/// </summary>
		public static void AddExperienceToPlayer(int count, out List<int> levelUps)
		{
			levelUps = new List<int>();

			var model = AppModel.Instance.PlayerProfile;

			if (model.Stats.Level == AppConfig.ExperienceConfig.Config.MaxLevel)
			{
				return;
			}

			model.CurrentExperienceAmount += count;
			int experienceRequired = AppConfig.ExperienceConfig.Config.ExperiencePointsForLevel[model.Stats.Level];
			while (model.CurrentExperienceAmount >= experienceRequired)
			{
				model.CurrentExperienceAmount -= experienceRequired;
				experienceRequired = AppConfig.ExperienceConfig.Config.ExperiencePointsForLevel[++model.Stats.Level];
				levelUps.Add(model.Stats.Level);
			}

			// Reaching the cap pins the experience to ExperiencePointsForLevel[MaxLevel - 1], so
			// the bar shows as full instead of holding leftover points.
			if (model.Stats.Level == AppConfig.ExperienceConfig.Config.MaxLevel)
			{
				model.CurrentExperienceAmount = AppConfig.ExperienceConfig.Config.ExperiencePointsForLevel[model.Stats.Level - 1];
			}

			model.SetChanged();
		}
	}
}
