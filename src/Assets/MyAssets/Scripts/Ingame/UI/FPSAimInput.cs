/*
 * Turns a transform by dragging over this UI element. Each drag's pixel delta, times
 * degreesPerPixel times the sensitivity, adds to a stored yaw and pitch. Pitch is clamped to
 * ±maxPitch before both are written as the local rotation, with no roll. Ins returns the last
 * instance to wake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FPSAimInput : MonoBehaviour, IDragHandler {
	//what a drag turns; the PlayerContainer (camera and weapons) when not set
	public Transform aimTarget;
	//degrees turned per dragged pixel at sensitivity 1
	public float degreesPerPixel = 0.2f;
	public float maxPitch = 60f;

	static FPSAimInput ins;
	public static FPSAimInput Ins { get { return ins; } }

	float sensitive = 0.5f;
	bool inputEnabled = true;
	bool anglesRead;
	float yaw;
	float pitch;

	void Awake() {
		ins = this;
	}

	public void Enable(bool enable) {
		inputEnabled = enable;
	}

	public void SetSensitive(float sensitive) {
		this.sensitive = sensitive;
	}

	public void OnDrag(PointerEventData eventData) {
		if (!inputEnabled) {
			return;
		}
		if (aimTarget == null) {
			GameObject container = GameObject.Find("PlayerContainer");
			if (container == null) {
				return;
			}
			aimTarget = container.transform;
			// With a new target, its angles must be read again before they are added to.
			anglesRead = false;
		}
		if (!anglesRead) {
			Vector3 angles = aimTarget.localEulerAngles;
			yaw = angles.y;
			// Euler angles come back in the 0 to 360 range, so 350 becomes -10 and the clamp works
			// around zero.
			pitch = angles.x > 180f ? angles.x - 360f : angles.x;
			anglesRead = true;
		}
		float degrees = degreesPerPixel * sensitive;
		yaw += eventData.delta.x * degrees;
		pitch -= eventData.delta.y * degrees;
		if (pitch > maxPitch) {
			pitch = maxPitch;
		}
		else if (pitch < -maxPitch) {
			pitch = -maxPitch;
		}
		aimTarget.localRotation = Quaternion.Euler(pitch, yaw, 0f);
	}
}
