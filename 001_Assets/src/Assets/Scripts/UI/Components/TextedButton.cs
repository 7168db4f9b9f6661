/*
 * Exposes a button and its text label, both assigned in the inspector, so other code can reach
 * both through one component.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Components
{
    public sealed class TextedButton : MGComponent
    {
        [SerializeField] private ExtendedButton _button;

        [SerializeField] private Text _text;

        public ExtendedButton Button
        {
            get { return _button; }
        }

        public Text Text
        {
            get { return _text; }
        }
    }
}
