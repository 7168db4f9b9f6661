/*
 * Opens the play-now submenu as an overlay for the match announced while waiting for players. The
 * MatchSettings arrive as the first state argument, and an argument of another type becomes null
 * through the as cast.
 */
using SyroLio.Core;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Game;
using PokerKO.UI.Lobby.Submenus;

namespace PokerKO.UI.Tournament.States
{
    public sealed class WaitForGameStartState : TournamentState
    {
        private MatchSettings _matchSettings;

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            _matchSettings = args[0] as MatchSettings;
            var lobbyPlayNowSubMenuModel = GameFactory.CreateLobbyPlayNowSubMenuModel(_matchSettings, false);
            MonoSingleton<PopUpController>.Instance
                .CreateOverlayWindowWithModel<LobbyPlayNowSubMenu>(lobbyPlayNowSubMenuModel);
        }
    }
}
