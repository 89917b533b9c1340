/*
 * UI text element that forwards each pointer drag's per-frame movement to one registered callback.
 * Calling SetActionOnDrag again replaces the previous callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Dragable : Touchable, IDragHandler
{
    Action<Vector2> actionOnDrag;

    public Dragable()
    {
    }

    public void SetActionOnDrag(Action<Vector2> action)
    {
        this.actionOnDrag = action;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (actionOnDrag != null)
        {
            Vector2 delta = new Vector2(eventData.delta.x, eventData.delta.y);
            this.actionOnDrag(delta);
        }

    }
}
