/*
 * Chat smiley kinds, Happy = 0 through Crying = 4.
 */
namespace PokerKO.Net.Messages.Chat
{
    public enum SmileyFaceType
    {
        Happy,
        Wink,
        SunGlasses,
        Sad,
        Crying
    }
}
