/*
 * A message carrying either a chat phrase or a smiley. IsChatPhrase tells the receiver which of
 * the two enum fields holds the value.
 */
namespace PokerKO.Net.Messages.Chat
{
    // a chat phrase or a smiley sent to the opponent during a game
    public sealed class GameChatMessage : NetworkMessage
    {
        [Field (0x00)]
        public bool IsChatPhrase;

        [Field (0x01)]
        public ChatPhraseType ChatPhraseType;

        [Field (0x02)]
        public SmileyFaceType SmileyFaceType;

        /// <summary>
        /// Leaves IsChatPhrase false and both enums at their default values.
        /// </summary>
        public GameChatMessage ()
        {
        }

        public GameChatMessage (ChatPhraseType chatPhraseType)
        {
            IsChatPhrase = true;
            ChatPhraseType = chatPhraseType;
        }

        public GameChatMessage (SmileyFaceType smileyFaceType)
        {
            IsChatPhrase = false;
            SmileyFaceType = smileyFaceType;
        }
    }
}
