using SyroLio.UI;
using PokerKO.Domain;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components
{
	/// <summary>
	/// The badge on the inbox buttons: how many gifts and challenges wait in the inbox (hidden when none).
	/// </summary>
	public sealed class InboxCounterController : MGComponentWithModel<InboxCounter>
	{
		[SerializeField]
		private GameObject _badge;
		[SerializeField]
		private Text _count;

		protected override void OnApplyModel(InboxCounter model)
		{
			base.OnApplyModel(model);
			// A null model only hides the badge; the count text is left as it was.
			if (null == model)
			{
				_badge.SetActive(false);
			}
		}

		protected override void OnModelChanged(InboxCounter model)
		{
			// A zero count hides the badge, but the text is still written.
			_badge.SetActive(model.TotalItemCount > 0);
			_count.text = model.TotalItemCount.ToString();
		}
	}
}
