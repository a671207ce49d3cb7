/*
 * Moves the camera along the straight line from its starting position toward a destination while a
 * tracked target travels there, and keeps the target in view. SlowMo must be called first;
 * LateUpdate then repositions the camera each frame until a stop method is called, and SnapBack
 * returns it to its parent's origin.
 */
using UnityEngine;

public class SlowMoCam : MonoBehaviour {
	private Vector3 basePos;
	private Vector3 destination;
	private Vector3 moveDir;
	private Transform target;
	private float maxHopAmount;
	private float bulletMaxDst;
	private float t;
	private bool startSlowMo = false;
	private bool lookAt = false;
	private Transform newTargetToLookAt;

	public void SlowMo(Vector3 destination, Transform target) {
		this.target = target;
		this.destination = destination;
		basePos = transform.position;
		moveDir = (destination - basePos).normalized;
		startSlowMo = true;
		maxHopAmount = (destination - basePos).magnitude;
		bulletMaxDst = (destination - target.position).magnitude;
	}

	public void StopSlowMoAndLookAt(Transform t) {
		startSlowMo = false;
		lookAt = true;
		newTargetToLookAt = t;
	}

	public void StopSlowMo() {
		startSlowMo = false;
	}

	void LateUpdate() {
		if(!startSlowMo) {
			if(lookAt) {
				transform.LookAt(newTargetToLookAt);
			}
			return;
		}

		Vector3 calculatePos = transform.position;
		float dst = Vector3.Distance(target.position, destination);
		Vector3 newPos;
		float hopAmount = 0.5f;

		float haftDstLerp = Vector3.Distance(target.position, destination);
		// t forms a V over the target's trip. With bulletMaxDst 10, a distance of 10 gives t 1, a
		// distance of 5 gives 0, and a distance of 0 gives 1 again, so the hop shrinks to zero at
		// the halfway point.
		t = haftDstLerp / bulletMaxDst;
		if(haftDstLerp >= bulletMaxDst * 0.5f) {
			t = t * 2.0f - 1.0f;
		} else {
			t = (-t * 2.0f) + 1.0f;
		}
		
		hopAmount = hopAmount * t;

		float secondPhaseMul = 10.0f;
		float secondPhaseDst = 0.2f;
		float camDst = 0.0f;
		// Within 0.2 of the destination, the camera backs away by ten times the remaining gap; for
		// example, dst 0.1 adds 1.0.
		if(dst > secondPhaseDst) {
			camDst = dst + hopAmount;
		} else {
			camDst = dst + hopAmount + (secondPhaseDst - dst) * secondPhaseMul;
		}

		// The camera is never placed farther from the destination than where it started; in that
		// case it holds its current position.
		if(maxHopAmount < camDst) {
			newPos = calculatePos;
		} else {
			newPos = destination + (-moveDir) * camDst;
		}
		
		transform.position = newPos;
		transform.LookAt(target);
	}

    internal void SnapBack()
    {
        startSlowMo = false;
        lookAt = false;
        transform.localRotation = Quaternion.Euler(0,0,0);
        transform.localPosition = Vector3.zero;
    }

    public float GetT() {
		return t;
	}
}
