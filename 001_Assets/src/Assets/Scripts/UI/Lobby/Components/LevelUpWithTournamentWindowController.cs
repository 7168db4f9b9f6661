/*
 * Extends the level-up popup with the tournament that the new level unlocks. On a model change the
 * base texts are filled first. The table sprite is then loaded by the tournament type's name, the
 * tournament's info and name are looked up, its icon prefab is created under the image parent, and
 * the prize texts are filled. The icon is destroyed on close. The share story and the sound are
 * overridden with tournament versions.
 */
using UnityEngine;
using UnityEngine.UI;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Components.TournamentIcons;
using PokerKO.UI.Game;
using SyroLio.Core;
using SyroLio.Net.Facebook;
using SyroLio.Net.Facebook.Commands;
using SyroLio.UI;

namespace PokerKO.UI.Lobby.Components
{
	public sealed class LevelUpWithTournamentWindowController : LevelUpWindowController
	{
		[SerializeField]
		private Transform _tournamentImageParent;

		[SerializeField]
		private Text _tournamentUnlockText;

		[SerializeField]
		private Text _tournamentPrizeCaption;

		[SerializeField]
		private Text _tournamentPrizeText;

		[SerializeField]
		private Image _levelUpTable;

		/// <summary>
		/// Latest created icon; OnClosed destroys it.
		/// </summary>
		private TournamentIconController _tournamentIcon;

		public LevelUpWithTournamentWindowController()
		{
		}

		protected override void OnClosed()
		{
			base.OnClosed();
			// Unity's overloaded null check also treats an already destroyed object as null.
			if (null != this._tournamentIcon && null != this._tournamentIcon.gameObject)
			{
				Object.Destroy(this._tournamentIcon.gameObject);
			}
		}

		protected override void OnPopUpWindowModelChanged(LevelUpWindowModel model)
		{
			base.OnPopUpWindowModelChanged(model);
			// Resources.Load returns null when no sprite matches the formatted path.
			this._levelUpTable.sprite = Resources.Load<Sprite>(string.Format(AppConfig.StringsConfig.kLevelUpTableNameFormat, model.TournamentTypeUnlocked));
			// These lookups expect an entry for the unlocked tournament type.
			TournamentInfo tournamentInfo = AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[model.TournamentTypeUnlocked];
			this._tournamentUnlockText.text = string.Format(AppConfig.TextsConfig.Config.LevelUpStrings.TournamentUnlock, AppConfig.TextsConfig.Config.TournamentTextInfo[model.TournamentTypeUnlocked].Name).ToUpper();
			this._tournamentIcon = (TournamentIconController)PrefabFactory.CreateInstance(AppConfig.TournamentConfig.IconControllerTypeByTournamentType[model.TournamentTypeUnlocked]);
			this._tournamentIcon.Animate(this.ThisCanvas);
			// Passing false keeps local values, which are then reset so the icon sits centred at
			// unit scale in its parent.
			this._tournamentIcon.transform.SetParent(this._tournamentImageParent, false);
			this._tournamentIcon.transform.localPosition = Vector3.zero;
			this._tournamentIcon.transform.localScale = Vector3.one;
			string prizeString = string.Format(AppConfig.StringsConfig.kTournamentPrizeFormat, UIService.FormatNumberByThousands(tournamentInfo.Prize));
			this._tournamentPrizeText.text = prizeString;
			// The caption format receives the caption text, the prize text's font size and the
			// prize string.
			this._tournamentPrizeCaption.text = string.Format(AppConfig.StringsConfig.kTournamentPrizeCaptionFormat, AppConfig.TextsConfig.Config.LevelUpStrings.TournamentFirstPrize, this._tournamentPrizeText.fontSize, prizeString);
		}

		protected override void SendFacebookStory()
		{
			// Passes the base type, so analytics log this share under the same type as a plain
			// level-up share.
			MonoSingleton<AmazonAnalyticsController>.Instance.FacebookShare(typeof(LevelUpWindowController));
			MonoSingleton<FirebaseAnalyticsController>.Instance.FacebookShare(typeof(LevelUpWindowController));
			FacebookController facebookController = MonoSingleton<FacebookController>.Instance;
			System.Uri contentUri = UIService.CreateUri(AppConfig.StringsConfig.kFacebookURL);
			System.Uri pictureUri = UIService.CreateUri(AppConfig.FacebookConfig.FormLink(string.Format(AppConfig.FacebookConfig.kTournamentUnlockedLinkFormat, this.PopUpWindowModel.TournamentTypeUnlocked)));
			facebookController.Share(new ShareParams(AppConfig.FacebookConfig.kLevelUpCaption, AppConfig.FacebookConfig.kTournamentUnlockedDescription, contentUri, pictureUri));
		}

		protected override SFXToken PlayLevelUpSound()
		{
			return MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.LevelUpWithTournament, false);
		}
	}
}
