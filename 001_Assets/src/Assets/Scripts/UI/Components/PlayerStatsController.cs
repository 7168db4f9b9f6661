/*
 * Holds inspector-assigned colors and Text references as protected fields for subclasses; its own
 * OnModelChanged does nothing when the ExtendedUser model changes.
 */
using SyroLio.UI;
using PokerKO.Domain;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Components
{
	public class PlayerStatsController : MGComponentWithModel<ExtendedUser>
	{
		[SerializeField]
		protected Color _levelCaptionColor;
		[SerializeField]
		protected Color _levelColor;
		[SerializeField]
		protected Text _level;
		[SerializeField]
		protected Text _winLoss;
		[SerializeField]
		protected Text _perfectWinLoss;

		protected override void OnModelChanged(ExtendedUser model)
		{
		}
	}
}
