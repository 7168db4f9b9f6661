/*
 * Immutable pair of a tournament game type and a player profile, used as the tournament popup's
 * model.
 */
using SyroLio.Core;
using PokerKO.Domain;

namespace PokerKO.UI.Lobby.Submenus.TournamentSubMenu {
	public sealed class LobbyTournamentSubMenuModel : Observable {
		public readonly GameType GameType;
		public readonly PlayerProfile PlayerProfile;

		public LobbyTournamentSubMenuModel(GameType tournamentType, PlayerProfile playerProfile) {
			GameType = tournamentType;
			PlayerProfile = playerProfile;
		}
	}
}
