/*
 * Kinds of game. The five casino members carry the Tournament attribute, while Challenge,
 * QuickPlay and Tutorial do not.
 */
namespace PokerKO.Domain
{
    public enum GameType
    {
        Challenge,
        QuickPlay,
        Tutorial,
        [Tournament]
        RomeCasino,
        [Tournament]
        GoldenDragonCasino,
        [Tournament]
        ArabicaPalaceCasino,
        [Tournament]
        RedZarCasino,
        [Tournament]
        PyramidsCasino,
    }
}
