/*
 * Preset chat phrase kinds, NiceHand = 0 through SoClose = 7.
 */
namespace PokerKO.Net.Messages.Chat
{
    public enum ChatPhraseType
    {
        NiceHand,
        GotLucky,
        WellPlayed,
        Thanks,
        Sorry,
        GoodLuck,
        GoodGame,
        SoClose
    }
}
