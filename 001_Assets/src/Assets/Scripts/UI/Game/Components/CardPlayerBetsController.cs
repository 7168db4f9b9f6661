/*
 * Provides the transforms and world positions for a player's bet chips: one reusable in-progress
 * bet item and a row of finalized bet slots filled in order.
 */
using SyroLio.UI;
using UnityEngine;

namespace PokerKO.UI.Game.Components
{
    public sealed class CardPlayerBetsController : MGComponent
    {
        [SerializeField]
        private Transform[] _betMountingPoints;
        [SerializeField]
        private Transform _betInProgressMountingPoint;
        [SerializeField]
        private CardPlayerBetItem[] _bets;
        [SerializeField]
        private CardPlayerBetItem _betInProgress;
        
        private int _currentBetIndex;

        public CardPlayerBetsController()
        {
        }

        public Vector3 GetProgressBetMountPoint()
        {
            return _betInProgressMountingPoint.position;
        }

        public Transform GetProgressBetTransform(int betModifier)
        {
            _betInProgress.SetBet(betModifier);
            return _betInProgress.transform;
        }

        public Transform GetNextFinalizedBetTransform(int betModifier, out Vector3 finalizedBetMountPoint)
        {
            // Each call fills the next slot and its matching mount point, so the first call uses
            // index 0, the second index 1, and so on; both arrays must line up.
            CardPlayerBetItem betItem = _bets[_currentBetIndex];
            betItem.SetBet(betModifier);
            finalizedBetMountPoint = _betMountingPoints[_currentBetIndex].position;
            ++_currentBetIndex;
            return betItem.transform;
        }
    }
}
