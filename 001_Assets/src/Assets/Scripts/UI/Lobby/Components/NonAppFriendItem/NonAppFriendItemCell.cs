/*
 * Table cell for a Facebook friend who is not in the app, with a selection toggle and a glow. A
 * model change fills the name and picture and mirrors IsSelected onto the toggle and glow. A user
 * toggle plays a tap sound, writes the new state back into the model and raises ToggleClicked.
 * Whenever code sets the toggle, its listener is removed first, so onValueChanged does not run the
 * click handler again. An empty model hides the toggle and resets the picture, glow and name.
 */
using UnityEngine;
using UnityEngine.UI;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Game.Components;
using SyroLio.Core;

namespace PokerKO.UI.Lobby.Components.NonAppFriendItem
{
	public sealed class NonAppFriendItemCell : TableCellController<NonAppFriendItemCellModel>
	{
		[SerializeField]
		private ExtendedText _name;

		[SerializeField]
		private Toggle _toggle;

		[SerializeField]
		private FacebookPictureComponent _profilePicture;

		[SerializeField]
		private Image _profileGlow;

		public NonAppFriendItemCell()
		{
		}

		protected override void OnStart()
		{
			base.OnStart();
			this._toggle.onValueChanged.AddListener(this.OnToggleClickedHandler);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			this._toggle.onValueChanged.RemoveListener(this.OnToggleClickedHandler);
		}
		
		protected override void OnCellModelChanged(NonAppFriendItemCellModel cellModel)
		{
			this._name.SetText(cellModel.FacebookUser.UserName);
			this._profilePicture.LoadPicture(cellModel.FacebookUser.FacebookPictureUrl, AppConfig.FacebookConfig.kProfilePictureSize, AppConfig.FacebookConfig.kProfilePictureSize);
			this._toggle.gameObject.SetActive(true);
			this._profileGlow.enabled = cellModel.IsSelected;
			// Without removing the listener, setting isOn would call the handler and raise
			// ToggleClicked for a change the user didn't make.
			this._toggle.onValueChanged.RemoveListener(this.OnToggleClickedHandler);
			this._toggle.isOn = cellModel.IsSelected;
			this._toggle.onValueChanged.AddListener(this.OnToggleClickedHandler);
		}

		protected override void OnApplyEmptyCellModel()
		{
			this._profilePicture.LoadDefaultPicture();
			this._profileGlow.enabled = false;
			this._toggle.gameObject.SetActive(false);
			this._name.SetEmpty();
		}
		
		public void SetSelected(bool isSelected)
		{
			CellModel.IsSelected = isSelected;
			this._toggle.onValueChanged.RemoveListener(this.OnToggleClickedHandler);
			_toggle.isOn = isSelected;
			// Re-adds the listener only once the cell is started, because OnStart adds it
			// otherwise and it would be registered twice.
			if (IsStarted)
			{
				this._toggle.onValueChanged.AddListener(this.OnToggleClickedHandler);
			}
			_profileGlow.enabled = CellModel.IsSelected;
		}

		private void OnToggleClickedHandler(bool arg0)
		{
			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
			// The model and glow are updated before the event, so subscribers see the new
			// IsSelected.
			SetSelected(arg0);

			ActionUtils.SafeInvoke(ToggleClicked, CellModel, arg0);
		}
		
		public event System.Action<NonAppFriendItemCellModel, bool> ToggleClicked; 
		
	}
}
