using System;
using UnityEngine;

/// <summary>
/// The bullet of the last kill's slow-motion shot: a trail from where it began, whose tail
/// offset the caller drives every frame through the update action.
/// </summary>
public class SlowMoBullet : MonoBehaviour
{
    private Action updateAction;
    private LineRenderer trail;
    private Vector3 startPos;
    private float trailOffset;

    public void Begin(Vector3 p)
    {
        startPos = p;
        trail = GetComponentInChildren<LineRenderer>();
    }

    public void SetUpdateAction(Action a)
    {
        updateAction = a;
    }

    public void SetTrailOffset(float o)
    {
        trailOffset = o;
    }

    void Update()
    {
        if (updateAction != null) updateAction();
        if (trail != null)
        {
            // The tail lags behind the head by the offset share of the way flown.
            trail.SetPosition(0, startPos + (transform.position - startPos) * trailOffset);
            trail.SetPosition(1, transform.position);
        }
    }
}
