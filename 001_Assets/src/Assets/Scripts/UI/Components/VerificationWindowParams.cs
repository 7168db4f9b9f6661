/*
 * Immutable bundle of the four texts a verification window shows: title, description, and confirm
 * and cancel button labels, all fixed at construction.
 */
using UnityEngine;

namespace PokerKO.UI.Components
{
	public sealed class VerificationWindowParams
	{
		public readonly string TitleText;
		public readonly string DescriptionText;
		public readonly string ConfirmButtonText;
		public readonly string CancelButtonText;

		/// <summary>
		/// Only the title and description come from the caller; both button labels are read from
		/// the app's default strings config when the object is built.
		/// </summary>
		public VerificationWindowParams(string titleText, string descriptionText)
		{
			this.TitleText            = titleText;
			this.DescriptionText      = descriptionText;
			this.ConfirmButtonText    = AppConfig.StringsConfig.DefaultVerificationWindowConfirmButtonText;
			this.CancelButtonText     = AppConfig.StringsConfig.DefaultVerificationWindowCancelButtonText;
		}

		/// <summary>
		/// All four texts are taken as given, with no fallback to the defaults.
		/// </summary>
		public VerificationWindowParams(string titleText, string descriptionText, string confirmButtonText, string cancelButtonText)
		{
			this.TitleText            = titleText;
			this.DescriptionText      = descriptionText;
			this.ConfirmButtonText    = confirmButtonText;
			this.CancelButtonText     = cancelButtonText;
		}
	}
}
