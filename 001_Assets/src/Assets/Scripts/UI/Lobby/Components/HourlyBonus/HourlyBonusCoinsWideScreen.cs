/*
 * Empty component type for the wide-aspect hourly bonus coin animation prefab.
 */
using SyroLio.UI;

namespace PokerKO.UI.Lobby.Components.HourlyBonus
{
    public sealed class HourlyBonusCoinsWideScreen : MGComponent
    {
    }
}
