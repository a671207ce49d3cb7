/*
 * Sways the transform in a figure-eight around the place where Begin found it. Stop puts it back
 * there.
 */
using System;
using UnityEngine;

public class CameraJingleHintJoin : MonoBehaviour {
    public Transform target;
    public float jingleAmount = 0.05f;
    public float jinglePeriod = 3f;

    bool running;
    float elapsed;
    Vector3 restPosition;

    public void Begin() {
        restPosition = transform.position;
        elapsed = 0f;
        running = true;
    }

    public void Stop() {
        if (!running) {
            return;
        }
        running = false;
        transform.position = restPosition;
    }

    //a slow sway around the place where it began, always facing the target
    void Update() {
        if (!running) {
            return;
        }
        elapsed += Time.deltaTime;
        // With the default period of 3 s, the side-to-side term makes one cycle every 3 s. The
        // up-down term runs twice as fast at half the amount, so by default it moves 0.05 sideways
        // and 0.025 vertically. The axes come from the rotation that LookAt set.
        float phase = (float)(2.0 * Math.PI * elapsed / jinglePeriod);
        Vector3 sway = transform.right * (float)Math.Sin(phase) * jingleAmount + transform.up * (float)Math.Sin(2f * phase) * (jingleAmount / 2f);
        transform.position = restPosition + sway;
        if (target != null) {
            transform.LookAt(target);
        }
    }
}
