/*
 * States of the settings submenu: None (the default) or one of two panels.
 */
namespace PokerKO.UI.Submenus
{
    public enum SettingsState
    {
        None,
        SettingsPanel,
        HowToPlayPanel
    }
}
