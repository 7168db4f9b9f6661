/*
 * On start, sets the particle renderer's sorting order to one above the nearest parent Canvas so
 * the particles draw over it; with no parent canvas nothing changes.
 */
using SyroLio.UI;
using UnityEngine;

namespace PokerKO.UI.Components
{
    [RequireComponent(typeof(ParticleSystem))]
    public sealed class ParticleSystemSortingOrderFix : MGComponent
    {
        public ParticleSystemSortingOrderFix()
        {
        }

        protected override void OnStart()
        {
            base.OnStart();

            var particles = GetComponent<ParticleSystem>();
            var canvas = GetComponentInParent<Canvas>();

            if (null != canvas)
            {
                particles.GetComponent<Renderer>().sortingOrder = canvas.sortingOrder + 1;
            }
        }
    }
}
