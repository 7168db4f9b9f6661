/*
 * Reuses SelectHandMessageController unchanged, adding no members of its own.
 */
using PokerKO.UI.Game.Components;

namespace PokerKO.UI.Tutorial.Components
{
    public class TutorialSelectHandMessageController : SelectHandMessageController
    {
    }
}
