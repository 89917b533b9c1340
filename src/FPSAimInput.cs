using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag area of the HUD: a drag turns the view, scaled by the saved sensitivity, and hands the
/// absolute rotation (x yaw, y pitch, in degrees) to the receiver given to init.
/// </summary>
public class FPSAimInput : MonoBehaviour, IDragHandler
{
    const float maxPitch = 60f;
    const float degreePerPixel = 0.2f;

    private Action<Vector2> onRotate;
    private float sensitive = 1f;
    private Vector2 rotation;

    public void init(Action<Vector2> onRotate)
    {
        this.onRotate = onRotate;
        rotation = new Vector2(0, 0);
    }

    public void SetSensitive(float s)
    {
        sensitive = s;
    }

    public void OnDrag(PointerEventData eventData)
    {
        rotation.x += eventData.delta.x * degreePerPixel * sensitive;
        rotation.y = Mathf.Max(-maxPitch, Mathf.Min(maxPitch, rotation.y + eventData.delta.y * degreePerPixel * sensitive));
        if (onRotate != null) onRotate(rotation);
    }
}
