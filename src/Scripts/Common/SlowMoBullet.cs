/*
 * Stretches a line renderer from a start point set by Begin to the trail transform, refreshing it
 * every frame after an optional caller-supplied action, and sets a shader float on its material.
 */
using UnityEngine;
using System;

public class SlowMoBullet : MonoBehaviour {
	public Transform trail;
	LineRenderer lineRenderer;
	Renderer renderer;
	Action updateAction;

	void Awake() {
		lineRenderer = GetComponent<LineRenderer>();
		renderer = GetComponent<Renderer>();
	}

	public void Begin(Vector3 startPos) {
		lineRenderer.SetPosition(1, startPos);
	}

	public void SetTrailOffset(float t) {
		renderer.material.SetFloat("_Str", t);
	}

	public void SetUpdateAction(Action action) {
		updateAction = action;
	}

	// Update is called once per frame
	void Update () {
		if(updateAction != null) {
			updateAction();
		}
		lineRenderer.SetPosition(0, trail.position);
	}
}
