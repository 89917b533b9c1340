/*
 * Relays pointer down and up events: callbacks added through the two Add methods run in
 * registration order on each press and each release. Actions cannot be removed, and adding the
 * same action twice runs it twice per event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class HoldDownableButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    List<Action> listActionHoldDown = new List<Action>();
    List<Action> listActionRelease = new List<Action>();

    public void AddHoldDownAction(Action action)
    {
        this.listActionHoldDown.Add(action);
    }

    public void AddReleaseAction(Action action)
    {
        this.listActionRelease.Add(action);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        foreach (Action action in this.listActionHoldDown)
        {
            action.Invoke();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        foreach (Action action in this.listActionRelease)
        {
            action.Invoke();
        }
    }

}
