/*
 * Defines the data a notification carries and the base pop-up that shows it as a panel sliding in
 * horizontally. OnPopUpStart fills in the name, message and avatar from NotificationWindowParams.
 * ShowMessage slides the panel from x -1386 to x -730 over 0.2 s, and HideMessage slides it back
 * and then closes the window. OnClosed snaps the panel off-screen, so a reused instance starts
 * hidden.
 */
using System;
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using PokerKO.Domain;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Components
{
	public class NotificationWindowParams
	{
		public readonly BasicUser User;

		public readonly string MessageText;

		public readonly float ShowDuration;

		public NotificationWindowParams(BasicUser user, string messageText, float showDuration)
		{
			User = user;
			MessageText = messageText;
			ShowDuration = showDuration;
		}
	}

	public abstract class NotificationWindow : PopUpWindowController
	{
		private const float kTweenDuration = 0.2f;

		private const float kOffScreenPositionX = -1386f;
		private const float kOnScreenPositionX = -730f;

		[SerializeField]
		private Text _name;

		[SerializeField]
		private Text _messageText;

		[SerializeField]
		private ExtendedImage _userPicture;

		[SerializeField]
		private FacebookPictureComponent _userFBPicture;

		protected NotificationWindowParams _commandParams;

		protected override void OnClosed()
		{
			base.OnClosed();

			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);

			transform.DOKill();
			// Only x is reset, keeping y and z, so the next ShowMessage on this reused instance
			// slides in from the same start.
			TweenableWindow.transform.localPosition = new Vector3(kOffScreenPositionX, TweenableWindow.transform.localPosition.y, TweenableWindow.transform.localPosition.z);
		}

		protected override void OnPopUpStart(object[] args)
		{
			base.OnPopUpStart(args);

			// args[0] must be a NotificationWindowParams or a subclass; any other type throws
			// InvalidCastException.
			_commandParams = (NotificationWindowParams)args[0];

			BasicUser opponent = _commandParams.User;

			_name.text = opponent.UserName;

			_messageText.text = _commandParams.MessageText;

			bool isFBUser = opponent.Avatar.Type == AvatarType.Url;

			// Url avatars load a remote picture, by user id when no URL is set and otherwise from
			// the URL at the configured square size; other avatar types use a local sprite named
			// from the type, and only the matching image component stays enabled.
			if (isFBUser)
			{
				if (string.IsNullOrEmpty(opponent.Avatar.PictureUrl))
				{
					_userFBPicture.LoadPicture(opponent.Id);
				}
				else
				{
					_userFBPicture.LoadPicture(opponent.Avatar.PictureUrl, AppConfig.FacebookConfig.kProfilePictureSize, AppConfig.FacebookConfig.kProfilePictureSize);
				}
			}
			else
			{
				_userPicture.SetSprite(string.Format(AppConfig.StringsConfig.kAvatarNameFormat, opponent.Avatar.Type));
			}

			_userFBPicture.enabled = isFBUser;
			_userPicture.Image.enabled = !isFBUser;

			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
		}


		public void ShowMessage()
		{
			TweenableWindow.transform.DOLocalMoveX(kOnScreenPositionX, kTweenDuration).Play().OnComplete(OnShowMessageCompleted);
		}

		protected void HideMessage()
		{
			// Input is turned off first so the panel can't be used while it slides out.
			TweenableWindow.interactable = false;
			TweenableWindow.transform.DOLocalMoveX(kOffScreenPositionX, kTweenDuration).Play().OnComplete(Close);
		}

		protected virtual void OnShowMessageCompleted()
		{

		}
	}
}
