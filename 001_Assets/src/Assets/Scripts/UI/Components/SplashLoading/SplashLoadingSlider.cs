/*
 * Shows progress by moving a mask horizontally in proportion to a value from 0 to 1.
 */
namespace PokerKO.UI.Components.SplashLoading
{
    using SyroLio.UI;
    using UnityEngine;

    public sealed class SplashLoadingSlider : MGComponent
    {
        private const float kMaskMaxValueOffset = 666f;
        
        [SerializeField]
        private Transform _mask;

        public void SetValue(float value)
        {
            // x = 327 × value; for example, 0.2 puts the mask at 65.4.
            this._mask.localPosition = new Vector3(327f * value, 0f, 0f);
        }
    }
}
