/*
 * Counts an Image's fillAmount down: CountDown sets the remaining and total seconds, and each
 * frame the fill is remaining over total, so 3 of 6 s gives 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadialFill : MonoBehaviour {
	public Image fillImage;

	float remainSec;
	float maxSec;

	public void CountDown(float sec, float maxSec) {
		this.remainSec = sec;
		this.maxSec = maxSec;
		UpdateFill();
	}

	void Update() {
		if (remainSec <= 0f) {
			return;
		}
		remainSec -= Time.deltaTime;
		UpdateFill();
	}

	void UpdateFill() {
		if (fillImage == null) {
			fillImage = GetComponent<Image>();
			if (fillImage == null) {
				return;
			}
		}
		fillImage.fillAmount = maxSec > 0f ? Mathf.Clamp01(remainSec / maxSec) : 0f;
	}
}
