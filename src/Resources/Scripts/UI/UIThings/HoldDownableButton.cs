/*
 * Runs the registered hold-down actions, in the order they were added, when the event system
 * reports a pointer press on this object, and runs the release actions on pointer up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class HoldDownableButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    List<Action> holdDownActions = new List<Action>();
    List<Action> releaseActions = new List<Action>();

    public void AddHoldDownAction(Action action) {
        holdDownActions.Add(action);
    }

    public void AddReleaseAction(Action action) {
        releaseActions.Add(action);
    }

    public void OnPointerDown(PointerEventData eventData) {
        // Iterates over a copy, so an action may add actions during the loop.
        foreach (Action action in holdDownActions.ToArray()) {
            action();
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        foreach (Action action in releaseActions.ToArray()) {
            action();
        }
    }
}
