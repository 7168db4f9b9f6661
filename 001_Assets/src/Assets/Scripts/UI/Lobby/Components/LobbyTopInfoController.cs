/*
 * Fills the lobby header from the player profile and passes the profile to the optional profile
 * controller.
 */
using UnityEngine;
using PokerKO.Domain;
using PokerKO.UI.Components;

namespace PokerKO.UI.Lobby.Components
{
	public sealed class LobbyTopInfoController : TopInfoController
	{
		[SerializeField]
		private ProfileController _profileController;

		public LobbyTopInfoController()
		{
		}

		protected override void OnModelChanged(PlayerProfile model)
		{
			base.OnModelChanged(model);
			if (null != this._profileController)
			{
				this._profileController.Model = model;
			}
			this._currentExperienceSlider.minValue = 0f;
			// At max level the maximum equals the current amount, so the bar shows full. Otherwise
			// it is the table entry indexed by the level, for example ExperiencePointsForLevel[3]
			// at level 3.
			this._currentExperienceSlider.maxValue = (model.Stats.Level != AppConfig.ExperienceConfig.Config.MaxLevel) ? AppConfig.ExperienceConfig.Config.ExperiencePointsForLevel[model.Stats.Level] : model.CurrentExperienceAmount;
			this._currentExperienceSlider.value = model.CurrentExperienceAmount;
		}
	}
}
