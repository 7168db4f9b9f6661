/*
 * The two music themes: menu and game.
 */
namespace PokerKO.Entertainment.Environment
{
    public enum MusicTheme
    {
        Menu,
        Game
    }
}
