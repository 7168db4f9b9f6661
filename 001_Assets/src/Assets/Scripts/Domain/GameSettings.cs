/*
 * Stores the sound, vibration and auto-publish preferences. Login state is read live from the app
 * model's Facebook ID.
 */
using System;
using SyroLio.Core;

namespace PokerKO.Domain
{
	[Serializable]
	public sealed class GameSettings : Observable
	{
		public FacebookAutoPublishStoriesPresets FacebookAutoPublishStories;
		public bool SoundOn;
		public bool VibrationOn;

		public GameSettings()
		{
			FacebookAutoPublishStories = new FacebookAutoPublishStoriesPresets();
		}

		public bool IsLoggedIn
		{
			get { return !string.IsNullOrEmpty(AppModel.Instance.PlayerFBID); }
		}

		/// <summary>
		/// Keeps the stored flag and the sound manager's effect switch in step; assigning SoundOn
		/// directly would update only the field.
		/// </summary>
		public void SetSoundActive(bool isActive)
		{
			SoundOn = isActive;
			MonoSingleton<SoundManager>.Instance.IsSoundEffectEnabled = isActive;
		}
	}
}
