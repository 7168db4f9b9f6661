/*
 * Ring cell data: a 1-based level, progress, active and locked flags, and a game type, all with
 * private setters. OnModelDataWasLoaded copies all five values from the
 * TournamentRingInfoCellModel passed as data[0].
 */
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.TournamentRingInfo
{
	public sealed class TournamentRingInfoCellModel : TableCellModel
	{

		#region Public Properties

		public int Level { get; private set; }

		public int Progress { get; private set; }

		public bool IsActiveRing { get; private set; }

		public bool IsLockedRing { get; private set; }

		public PokerKO.Domain.GameType Type { get; private set; }
		#endregion

		#region Constructors 

		public TournamentRingInfoCellModel()
		{
		}

		public TournamentRingInfoCellModel(int level, int progress, bool isActiveRing, bool isLockedRing, PokerKO.Domain.GameType type)
		{
			Level = level;
			Progress = progress;
			IsActiveRing = isActiveRing;
			IsLockedRing = isLockedRing;
			Type = type;
		}
		#endregion

		#region Tabale Cell Model::Implementation
		protected override void OnModelDataWasLoaded(params object[] data)
		{
			// Any object other than a TournamentRingInfoCellModel in data[0] makes this cast
			// throw.
			var cell = (TournamentRingInfoCellModel)data[0];
			Level = cell.Level;
			Progress = cell.Progress;
			IsActiveRing = cell.IsActiveRing;
			IsLockedRing = cell.IsLockedRing;
			Type = cell.Type;
		}
		#endregion
	}
}
