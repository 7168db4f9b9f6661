/*
 * A pop-up that takes an InformationWindowControllerParams as its first argument. It fills the
 * title and description, puts the configured confirm text on the button and plays the open sound.
 * The OK listener is added once at start and removed on release.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Components
{
	/// <summary>
	/// A message with a title and an OK button that closes it; without the button (not closable) it stays until
	/// the code that opened it closes it.
	/// </summary>
	public class InformationWindowController : PopUpWindowController
	{
		[SerializeField]
		ExtendedButton _okButton;
		[SerializeField]
		Text _title;
		[SerializeField]
		Text _description;
		[SerializeField]
		Text _okButtonText;

		private bool _isClosable;

		protected override void OnStart()
		{
			base.OnStart();

			_okButton.PointerClick.AddListener(OnOkButtonClicked);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();

			_okButton.PointerClick.RemoveAllListeners();
		}

		protected override void OnPopUpStart(params object[] args)
		{
			base.OnPopUpStart(args);

			// args[0] must be the params object; any other type throws on the cast.
			InformationWindowControllerParams data = (InformationWindowControllerParams)args[0];

			_isClosable = data.IsClosable;
			_title.text = data.TitleText;
			_description.text = data.DescriptionText;
			_okButtonText.text = AppConfig.StringsConfig.DefaultVerificationWindowConfirmButtonText;
			// Hiding the button leaves only code to close the window, because the back button is
			// blocked too.
			_okButton.gameObject.SetActive(_isClosable);

			SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
		}

		/// <summary>
		/// The Android back button closes only closable windows.
		/// </summary>
		protected override void OnAndroidBackButtonDown()
		{
			if (_isClosable)
			{
				base.OnAndroidBackButtonDown();
			}
		}

		protected override void OnClosed()
		{
			base.OnClosed();

			SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
		}

		void OnOkButtonClicked()
		{
			SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
			Close();
		}
	}
}
