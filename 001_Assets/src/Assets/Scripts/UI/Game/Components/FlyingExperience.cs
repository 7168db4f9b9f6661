/*
 * Writes the string assigned to Amount into its Text, as given.
 */
using DG.Tweening;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
	public sealed class FlyingExperience : MGComponent
	{
		[SerializeField]
		private Text _amount;

		public string Amount
		{
			set
			{
				_amount.text = value;
			}
		}
	}
}
