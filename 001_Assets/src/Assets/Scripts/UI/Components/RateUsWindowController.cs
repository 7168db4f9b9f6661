/*
 * Confirming runs the base handling, then opens the configured store deep link with
 * Application.OpenURL.
 */
namespace PokerKO.UI.Components
{
    using UnityEngine;

    public sealed class RateUsWindowController : VerificationWindowController
    {
        protected override void OnConfirmButtonClicked()
        {
            base.OnConfirmButtonClicked();

            Application.OpenURL(AppConfig.StringsConfig.kStoreDeepLink);
        }
    }
}
