/*
 * Observable state for the store button: the promotion end time, the remaining seconds and an
 * interactable flag. RemainingTime is computed once in the constructor from the current UTC time.
 * After that it changes only through SetCurrentRemainingTime, which clamps negative values to 0.
 */
using System;
using SyroLio.Core;
using PokerKO.UI.Commands;

namespace PokerKO.UI.Lobby.Components
{
    public sealed class StoreButtonModel : Observable, IRemainingTimeContainer
    {
        #region Public members
        public readonly DateTime StorePromotionEndTime;
        #endregion

        #region Constructors

        public StoreButtonModel(DateTime storePromotionEndTime)
        {
            IsInteractable = true;

            StorePromotionEndTime = storePromotionEndTime;
            // An end time in the past gives a negative value, making IsOfferActive false;
            // fractions are truncated, so 90.7 seconds becomes 90.
            RemainingTime = (int)(StorePromotionEndTime - DateTime.UtcNow).TotalSeconds;
        }

        #endregion

        #region Public API
        public bool IsOfferActive
        {
            get { return RemainingTime > 0; }
        }

        public int RemainingTime { get; private set; }

        public bool IsInteractable { get; private set; }

        public void SetCurrentRemainingTime(int remainingTime)
        {
            // Clamped so the countdown never shows a negative time.
            RemainingTime = Math.Max(0, remainingTime);
        }

        public void SetInteractable(bool isInteractable)
        {
            IsInteractable = isInteractable;
        }
        #endregion
    }
}
