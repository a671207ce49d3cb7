/*
 * UI element that passes each drag event's pointer movement since the previous event to the
 * callback set by SetActionOnDrag.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Dragable : Touchable, IDragHandler {
    Action<Vector2> actionOnDrag;
    public void SetActionOnDrag(Action<Vector2> action) {
        actionOnDrag = action;
    }
    public void OnDrag(PointerEventData eventData) {
        if (actionOnDrag != null) {
            Vector2 anchorMove = new Vector2(eventData.delta.x, eventData.delta.y);
            actionOnDrag(anchorMove);
        }
    }
}
