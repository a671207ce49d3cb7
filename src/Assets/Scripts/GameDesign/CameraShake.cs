/*
 * Jitters the transform's local position every frame for a set time, then puts it back where it
 * was. ShakeCamera starts a shake, and a call during a shake only resets the time and amount.
 * Update moves the camera to its rest position plus a random offset, until shakeSec runs out.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
    float shakeSec;
    float shakeAmount;
    bool shaking;
    Vector3 restPosition;
    Vector3 lastShakenPosition;

    public void ShakeCamera(float duration, float amount) {
        if (!shaking) {
            restPosition = transform.localPosition;
            lastShakenPosition = restPosition;
            shaking = true;
        }
        shakeSec = duration;
        shakeAmount = amount;
    }

    void Update() {
        if (!shaking) {
            return;
        }
        //something else (a tween) moved the camera meanwhile: shake around its new place
        if (transform.localPosition != lastShakenPosition) {
            restPosition = transform.localPosition;
        }
        shakeSec -= Time.deltaTime;
        if (shakeSec <= 0f) {
            shaking = false;
            transform.localPosition = restPosition;
            return;
        }
        // Each axis is drawn on its own from [-amount, amount]. With amount 0.1 the camera stays
        // inside a 0.2 m cube around its rest position.
        Vector3 offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * shakeAmount;
        transform.localPosition = restPosition + offset;
        lastShakenPosition = transform.localPosition;
    }
}
