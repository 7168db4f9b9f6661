/*
 * Queues incoming challenges first in, first out. GetFirstChallenge removes and returns the oldest
 * one, or null when the queue is empty. None of these methods checks CanAcceptChallenges.
 */
using SyroLio.Core;
using System.Collections.Generic;

namespace PokerKO.Domain
{
	public sealed class IncomingChallenges : Observable
	{
		public bool CanAcceptChallenges;
		private readonly Queue<ChallengeItem> _challengeQueue = new Queue<ChallengeItem>();

		public IncomingChallenges() 
		{ 
		}

		public void AddChallenge(ChallengeItem challenge)
		{
			_challengeQueue.Enqueue(challenge);
		}

		public ChallengeItem GetFirstChallenge()
		{
			return (_challengeQueue.Count > 0) ? _challengeQueue.Dequeue() : null;
		}

		public void ClearQueue()
		{
			_challengeQueue.Clear();
		}
	}
}
