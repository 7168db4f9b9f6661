/*
 * Shows a two-line hand-selection message and turns on only the arrows whose indices are listed.
 */
using System;
using System.Linq;
using SyroLio.Core;
using SyroLio.Net.Facebook.Commands;
using SyroLio.Net.Facebook;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
    public class SelectHandMessageController : MGComponent
    {
        [SerializeField]
        private Text _firstLine;
        [SerializeField]
        private Text _secondLine;
        [SerializeField]
        private Image[] _arrows;

        public void SetHandMessage(string firstLineText, string secondLineText, int[] activeArrows)
        {
            // The object is activated here, but nothing in this class deactivates it.
            gameObject.SetActive(true);
            _firstLine.text = firstLineText;
            _secondLine.text = secondLineText;

            for (int i = 0; i < _arrows.Length; i++)
            {
                // Arrow i is shown only if activeArrows contains i, so an empty array hides every
                // arrow and out-of-range indices are ignored, while a null array throws in
                // Contains.
                _arrows[i].gameObject.SetActive(activeArrows.Contains(i));
            }
        }
    }
}
