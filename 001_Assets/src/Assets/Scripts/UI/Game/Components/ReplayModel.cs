/*
 * Data for the replay panel: the two players, the buy-in, the canvas for sub-overlay windows and
 * whether replay is still offered.
 */
using SyroLio.Core;
using PokerKO.Domain;
using UnityEngine;

namespace PokerKO.UI.Game.Components
{
    public sealed class ReplayModel : Observable
    {
        public readonly ExtendedUser UserProfile;
        public readonly ExtendedUser OpponentProfile;
        public readonly int BuyIn;
        public readonly Canvas Canvas;
        /// <summary>
        /// The only mutable field; ReplayController sets it false and calls SetChanged to hide the
        /// play-again button.
        /// </summary>
        public bool IsReplayAvailable;

        public ReplayModel(ExtendedUser userProfile, ExtendedUser opponentProfile, int buyIn, Canvas canvas, bool isReplayAvailable)
        {
            UserProfile = userProfile;
            OpponentProfile = opponentProfile;
            BuyIn = buyIn;
            Canvas = canvas;
            IsReplayAvailable = isReplayAvailable;
        }
    }
}
