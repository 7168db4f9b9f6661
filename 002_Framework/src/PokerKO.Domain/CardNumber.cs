/*
 * Card ranks stored as bytes, from Two = 0 up to Ace = 12, so comparing values follows declaration
 * order. Description holds each rank's short label, for example "J" for Jack.
 */
using System.ComponentModel;

namespace PokerKO.Domain
{
    public enum CardNumber : byte
    {
        [Description("2")] Two,
        [Description("3")] Three,
        [Description("4")] Four,
        [Description("5")] Five,
        [Description("6")] Six,
        [Description("7")] Seven,
        [Description("8")] Eight,
        [Description("9")] Nine,
        [Description("10")] Ten,
        [Description("J")] Jack,
        [Description("Q")] Queen,
        [Description("K")] King,
        [Description("A")] Ace,
    }
}
