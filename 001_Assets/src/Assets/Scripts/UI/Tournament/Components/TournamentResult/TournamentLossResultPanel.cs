/*
 * Loss side of the tournament result window. It runs the base progress-bar setup and hides itself
 * when the model is a victory. On a loss it fills the reward text with chips and experience, the
 * knockout round, the next ring image and the ring progress bar and text.
 */
using PokerKO.UI.Game.Components;
using UnityEngine.UI;

namespace PokerKO.UI.Tournament.Components.TournamentResult
{
    public sealed class TournamentLossResultPanel : TournamentResultPanel
    {
        private const string kKnockedOutFormat = "KNOCKED OUT IN ROUND {0}";
        private const string kLossTryAgainText = "NICE TRY! START NEW TOURNAMENT";

        [UnityEngine.SerializeField] private Text _knockedOutText;
        [UnityEngine.SerializeField] private Text _tryAgainText;

        protected override void OnModelChanged(TournamentResultWindowModel model)
        {
            base.OnModelChanged(model);

            if (model.IsVictory)
            {
                // The same model is also given to the victory panel, so on a win this panel only
                // hides itself.
                gameObject.SetActive(false);
                return;
            }

            _rewardText.text = UIService.FormRewardText(model.TournamentResultMessage.ChipReward, 0, model.TournamentResultMessage.ExperiencePoints, true);

            _tryAgainText.text = kLossTryAgainText;
            // KnockoutIndex is the number of matches the player played, so losing the third match
            // shows round 3.
            _knockedOutText.text = string.Format(kKnockedOutFormat, model.KnockoutIndex);
            
            // Shows the image for the next ring level, capped at the top level. With
            // RingLevelsQuantity 5, level 2 loads level 3's image and level 5 stays at 5.
            string ringImageName = string.Format(AppConfig.StringsConfig.kRingImageNameFormat, model.Ring.Type, System.Math.Min(AppConfig.TournamentConfig.RingLevelsQuantity, model.Ring.Level + 1));
            _ring.Image.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>(ringImageName);

            // Below the top level, the bar shows the actual progress against the maximum that the
            // base class set.
            _ringProgressBar.value = model.IsMaxLevelRing ? AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[model.Ring.Type].RingProgressRequirementByLevel[model.Ring.Level] : model.Ring.Progress;
            // The progress text is blank at the top level.
            _ringProgressText.text = model.IsMaxLevelRing ? string.Empty : string.Format(AppConfig.StringsConfig.kRingProgressFormat, model.Ring.Progress, AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[model.Ring.Type].RingProgressRequirementByLevel[model.Ring.Level]);
        }
    }
}
