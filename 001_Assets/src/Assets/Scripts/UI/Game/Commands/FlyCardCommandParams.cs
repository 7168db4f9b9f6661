/*
 * Holds a card to fly together with its start and finish positions, both expressed in the card's
 * parent space.
 */
using DG.Tweening;
using SyroLio.Core;
using PokerKO.UI.Game.Components;
using UnityEngine;

namespace PokerKO.UI.Game.Commands
{
	public sealed class FlyCardCommandParams
	{
		public readonly Transform Target;
		public readonly Vector3 MountPointPosition;
		public readonly Vector3 FinishPointPosition;

		public FlyCardCommandParams(Transform target, Transform mountPoint, Transform finishPoint)
		{
			Target = target;
			MountPointPosition = SetProperLocalPosition(target, mountPoint);
			FinishPointPosition = SetProperLocalPosition(target, finishPoint);
		}

		/// <summary>
		/// Briefly moves the point under the target's parent to read its local position there, then
		/// restores the point's parent and sibling index. For example, with unrotated, unscaled
		/// parents, a point at world (2,0,0) under a parent at (1,0,0) reads (1,0,0).
		/// </summary>
		private Vector3 SetProperLocalPosition(Transform target, Transform point)
		{
			var mountPointCachedParent = point.parent;
			var siblingIndex = point.GetSiblingIndex();
			point.SetParent(target.parent);
			var localPosition = point.localPosition;
			point.SetParent(mountPointCachedParent);
			point.SetSiblingIndex(siblingIndex);
			return localPosition;
		}
	}
}
