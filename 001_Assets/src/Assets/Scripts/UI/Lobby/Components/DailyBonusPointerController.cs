/*
 * Rotates this pointer to 75 degrees on Z over 0.2 s whenever a 2D trigger is entered, then
 * rotates it back to zero, chaining the two tweens through OnComplete.
 */
using DG.Tweening;
using SyroLio.UI;
using UnityEngine;

namespace PokerKO.UI.Lobby.Components {
	public sealed class DailyBonusPointerController : MGComponent {
		const float kRotationTime = 0.2f;

		readonly Vector3 kMaxRotationAngle = new Vector3 (0, 0, 75);

		protected override void OnReleaseResources () {
			base.OnReleaseResources ();
			transform.DOKill ();
		}

		void OnTriggerEnter2D (Collider2D other) {
			// Killing the running tweens first restarts the swing from the current angle, so
			// repeated hits cannot stack tweens.
			transform.DOKill ();
			RotateForward ();
		}

		void RotateForward () {
			transform.DOLocalRotate (kMaxRotationAngle, kRotationTime, RotateMode.FastBeyond360).Play ()
				.OnComplete(RotateBackwards);
        }

		void RotateBackwards () {
			transform.DOLocalRotate (Vector3.zero, kRotationTime, RotateMode.FastBeyond360).Play ();
		}
    }
}
