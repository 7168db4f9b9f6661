/*
 * Pop-up that asks the user to confirm or cancel. On open it fills its title, description and
 * button texts from the parameters passed as the first argument, and resets Result to "not
 * confirmed". The confirm and cancel buttons set Result and close the window. A sound plays on
 * open, on close and on each tap.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Components
{
	public class VerificationWindowController : PopUpWindowController
	{
		[SerializeField]
		ExtendedButton _confirmButton;
		[SerializeField]
		ExtendedButton _cancelButton;
		[SerializeField]
		Text _title;
		[SerializeField]
		Text _description;
		[SerializeField]
		Text _confirmButtonText;
		[SerializeField]
		Text _cancelButtonText;

		public VerificationWindowResult Result { get; private set; }

		protected override void OnStart()
		{
			base.OnStart();

			_confirmButton.PointerClick.AddListener(OnConfirmButtonClicked);
			_cancelButton.PointerClick.AddListener(OnCancelButtonClicked);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();

			// RemoveAllListeners clears every listener on these buttons, including any that were
			// not added in OnStart.
			_confirmButton.PointerClick.RemoveAllListeners();
			_cancelButton.PointerClick.RemoveAllListeners();
		}

		protected override void OnPopUpStart(params object[] args)
		{
			base.OnPopUpStart(args);

			// The first pop-up argument must be a VerificationWindowParams, or the cast throws.
			VerificationWindowParams data = (VerificationWindowParams)args[0];

			// The default result is false, so closing the window by any means other than the
			// confirm button reads as not confirmed.
			Result = new VerificationWindowResult();

			// The title is optional; the other text fields are assigned without a check.
			if(null != _title)
			{
				_title.text = data.TitleText;
			}

			_description.text = data.DescriptionText;
			_confirmButtonText.text = data.ConfirmButtonText;
			_cancelButtonText.text = data.CancelButtonText;

			SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
		}

		protected override void OnClosed()
		{
			base.OnClosed();

			SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
		}

		protected virtual void OnConfirmButtonClicked()
		{
			SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
			// The result is set before Close so that code reacting to the close reads the final
			// answer.
			Result = new VerificationWindowResult(true);
			Close();
		}

		void OnCancelButtonClicked()
		{
			SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
			Result = new VerificationWindowResult(false);
			Close();
		}
	}
}
