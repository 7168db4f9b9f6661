/*
 * Adds nothing to TournamentTreeController; its layout comes only from serialized fields.
 */
using SyroLio.UI;

namespace PokerKO.UI.Tournament.Components.TournamentTree
{
    public sealed class TournamentTreeController8 : TournamentTreeController
    {

    }
}
