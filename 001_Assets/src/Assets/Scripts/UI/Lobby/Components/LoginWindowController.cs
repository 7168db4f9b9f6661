/*
 * Shows the login popup. Its title comes from LoginWindowControllerParams, which must be the first
 * argument. A signal animation command runs on the icons while the popup is open and is terminated
 * on close. A sound plays on open and close.
 */
using UnityEngine;
using UnityEngine.UI;
using PokerKO.UI.Components;
using PokerKO.UI.Lobby.Commands;
using SyroLio.Core;

namespace PokerKO.UI.Lobby.Components
{
	public sealed class LoginWindowController : PopUpWindowController
	{
		[SerializeField]
		private Text _titleText;

		[SerializeField]
		private Image[] _signalIcons;

		private LoginWindowControllerParams _commandParams;

		private SignalVisualisationCommand _signalCommand;

		public LoginWindowController()
		{
		}

		protected override void OnPopUpStart(object[] args)
		{
			base.OnPopUpStart(args);
			this._commandParams = (LoginWindowControllerParams)args[0];
			this._titleText.text = this._commandParams.TitleText;
			this._signalCommand = MonoCommand.ExecuteOn<SignalVisualisationCommand>(this.gameObject, new object[]
			{
				this._signalIcons
			});
			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
		}

		protected override void OnClosed()
		{
			base.OnClosed();
			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
			if (null != this._signalCommand)
			{
				this._signalCommand.Terminate(false);
			}
		}
	}
}
