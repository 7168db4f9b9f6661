/*
 * Player locations, from Lobby = 0 through TutorialGame = 5.
 */
namespace PokerKO.Net.Messages.Login
{
    public enum PlayerLocation
    {
        Lobby,
        TournamentTree,
        TrounamentGame,
        Game,
        Tutorial,
        TutorialGame
    }
}
