/*
 * Whenever the incoming challenge list changes, shows a simple notification for its first
 * challenge, and does nothing when there is none.
 */
using PokerKO.Domain;
using PokerKO.UI.Components;

namespace PokerKO.UI.Game.Components
{
    public sealed class GameSceneIncomingChallengeController : IncomingChallengeController
    {
        private const float kShowDuration = 3.0f;

        protected override void OnModelChanged(IncomingChallenges model)
        {
            ChallengeItem challenge = model.GetFirstChallenge();
            if (challenge == null)
            {
                return;
            }
            ShowSimpleChallengeNotification(challenge);
        }
    }
}
