/*
 * Base class for the victory and loss panels of the result window. It holds their shared ring,
 * progress and reward widgets and sets the progress-bar range from the configured requirement for
 * the ring's type. Subclasses call this base first and then fill their own content. OnClosed is an
 * empty hook that the window calls before it leaves.
 */
using SyroLio.UI;
using SyroLio.UI.Atlas;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Tournament.Components.TournamentResult
{
    public abstract class TournamentResultPanel : MGComponentWithModel<TournamentResultWindowModel>
    {
        protected const string kRewardFormat = "+ {0}";

        [SerializeField] protected ExtendedImage _ring;
        [SerializeField] protected GameObject _ringProgressBarGameObject;
        [SerializeField] protected Slider _ringProgressBar;
        [SerializeField] protected Text _ringProgressText; 
        [SerializeField] protected Text _rewardText;

        protected override void OnModelChanged(TournamentResultWindowModel model)
        {
            _ringProgressBar.minValue = 0;
            // At the top level the range uses the previous level's requirement (index Level - 1);
            // otherwise it uses the current level's. For example, level 3 of 3 reads index 2, and
            // level 1 reads index 1.
            if (model.IsMaxLevelRing)
            {
                _ringProgressBar.maxValue = AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[model.Ring.Type].RingProgressRequirementByLevel[model.Ring.Level - 1];
            } 
            else 
            {
                _ringProgressBar.maxValue = AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[model.Ring.Type].RingProgressRequirementByLevel[model.Ring.Level];
            }
        }

        public virtual void OnClosed()
        {
        }
    }
}
