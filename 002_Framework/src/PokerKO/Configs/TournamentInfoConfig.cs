/*
 * Supplies per-casino tournament settings as a serializable dictionary keyed by GameType, and the
 * constructor fills it with defaults for five casinos.
 */
using System.Collections.Generic;
using PokerKO.Domain;

namespace PokerKO.Configs
{
	public sealed class TournamentInfoConfig : TransferObject
	{
		[Field(0)]
		public Dictionary<GameType, TournamentInfo> TournamentInfoByType;

		public TournamentInfoConfig()
		{
			// Each TournamentInfo repeats its key as its first argument. Only PyramidsCasino
			// passes 16 rather than 8 second, and every entry shares the same integer map {0:1,
			// 1:4, 2:4, 3:4, 4:4}.
			TournamentInfoByType = new Dictionary<GameType, TournamentInfo>
			{
				{
					GameType.RomeCasino,
					new TournamentInfo(GameType.RomeCasino, 8, 10000, 50000, 10, 1,
						new Dictionary<int, int> {{0, 1}, {1, 4}, {2, 4}, {3, 4}, {4, 4}})
				},
				{
					GameType.GoldenDragonCasino,
					new TournamentInfo(GameType.GoldenDragonCasino, 8, 50000, 300000, 50, 5,
						new Dictionary<int, int> {{0, 1}, {1, 4}, {2, 4}, {3, 4}, {4, 4}})
				},
				{
					GameType.ArabicaPalaceCasino,
					new TournamentInfo(GameType.ArabicaPalaceCasino, 8, 100000, 700000, 100, 10,
						new Dictionary<int, int> {{0, 1}, {1, 4}, {2, 4}, {3, 4}, {4, 4}})
				},
				{
					GameType.RedZarCasino,
					new TournamentInfo(GameType.RedZarCasino, 8, 200000, 1500000, 200, 20,
						new Dictionary<int, int> {{0, 1}, {1, 4}, {2, 4}, {3, 4}, {4, 4}})
				},
				{
					GameType.PyramidsCasino,
					new TournamentInfo(GameType.PyramidsCasino, 16, 500000, 6000000, 500, 30,
						new Dictionary<int, int> {{0, 1}, {1, 4}, {2, 4}, {3, 4}, {4, 4}})
				}
			};
		}
	}
}
