/*
 * Component type with no members of its own; all behavior comes from MGComponent.
 */
using SyroLio.UI;

namespace PokerKO.UI.Tutorial.Components
{
    public sealed class TutorialBackPanelController : MGComponent
    {
    }
}
