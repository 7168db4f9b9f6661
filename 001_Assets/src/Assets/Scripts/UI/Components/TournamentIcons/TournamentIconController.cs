/*
 * Base class for animated tournament icons. Each subclass lists the graphics it tints and fades.
 * Animate first calls ResetAnimation, and subclasses then start their loops. Both reset and
 * resource release kill tweens on every listed element.
 */
using System.Collections.Generic;

using SyroLio.UI;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace PokerKO.UI.Components.TournamentIcons
{
    public abstract class TournamentIconController : MGComponent
    {
        [SerializeField] protected Image _main;

        public abstract List<Graphic> ColorableElements { get; }
        
        /// <summary>
        /// Shared 0.5 s fade step used by subclasses that do not define their own duration.
        /// </summary>
        protected const float kFadeInDuration = 0.5f;

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            foreach (Graphic element in ColorableElements)
                element.DOKill();
        }

        public virtual void ResetAnimation()
        {
            foreach (Graphic element in ColorableElements)
                element.DOKill();
        }

        public virtual void Animate(Canvas canvas)
        {
            ResetAnimation();
        }
    }
}
