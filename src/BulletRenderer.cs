/*
 * Draws a short-lived tracer line from the barrel for each shot and, when the hit collider is on
 * the Default layer, places a pooled bullet-hole object at the hit point. Render relies on Start
 * having loaded both prefabs, found the Barrel child and prewarmed the pools it takes from. Each
 * tracer fades its end color toward its start color over 0.2 seconds, then ReuseBullet returns it
 * to the pool and restores the color captured on the first Render.
 */
using UnityEngine;
using static Constants;

public class BulletRenderer : MonoBehaviour
{
    UnityEngine.Object resBullet;
    UnityEngine.Object resBulletHole;
    private Transform barrel;
    private LineRenderer currentLineRenderer;
    /// <summary>
    /// Set by HideOneBullet. The next Render draws nothing and clears the flag, so one shot is
    /// skipped however many times it was set.
    /// </summary>
    private bool hideBullet = false;
    private Color originalLineColor = Color.blue;

    void Start()
    {
        resBullet = ResourceLoader.Ins.GetMiscResource(ZCResName.BulletLine.ToString());
        resBulletHole = ResourceLoader.Ins.GetMiscResource(ZCResName.BulletHole.ToString());
        barrel = transform.Find("Barrel");
        Pool.initPool(resBullet,5);
        Pool.initPool(resBulletHole, 15);
    }

    public void Render(Ray ray,HitInfo hitInfo)
    {
        if (hideBullet)
        {
            hideBullet = false;
            return;
        }
        // The tracer ends 5 units along the ray, not at the hit point.
        Vector3 position = ray.origin + ray.direction * 5.0f;
        GameObject gameObj = Pool.getGameObject(resBullet);
        currentLineRenderer = gameObj.GetComponent<LineRenderer>();
        // The lambda captures this local because the field is replaced on the next Render, while
        // each tween must keep updating its own line.
        LineRenderer line = currentLineRenderer;
        if (originalLineColor == Color.blue)
        {
            originalLineColor = new Color(currentLineRenderer.endColor.r, currentLineRenderer.endColor.g, currentLineRenderer.endColor.b, currentLineRenderer.endColor.a); //only do this once
        }
        currentLineRenderer.SetPositions(new[] { barrel.position, position });
        LeanTween.value(currentLineRenderer.gameObject, (Color color) =>
        {
             line.endColor = color;
        },currentLineRenderer.endColor, currentLineRenderer.startColor,0.2f)
        .setOnComplete((object bulletToReused)=>{
            ReuseBullet(bulletToReused as LineRenderer);        
        },currentLineRenderer);

        if (hitInfo != null && hitInfo.rayCastInfo.collider != null && hitInfo.rayCastInfo.collider.gameObject.layer == LayerMask.NameToLayer("Default")) {
            GameObject bulletHole = Pool.getGameObject(resBulletHole);
            // Offsetting 0.01 along the normal keeps the hole just off the surface. Looking at a
            // point one normal away turns its forward axis along the normal.
            bulletHole.transform.position = hitInfo.rayCastInfo.point + hitInfo.rayCastInfo.normal * 0.01f;
            bulletHole.transform.LookAt(hitInfo.rayCastInfo.point + hitInfo.rayCastInfo.normal);
            Invoker.invoke((goToReused)=>
            {
                Pool.putBackInPool(resBulletHole,goToReused as GameObject);        
            },5,bulletHole);
        }
    }

    internal void HideOneBullet()
    {
        this.hideBullet = true;
    }

    void ReuseBullet(LineRenderer bulletToReused) {
        // Restoring endColor is needed because the tween left it at startColor.
        Pool.putBackInPool(resBullet,bulletToReused.gameObject);
        bulletToReused.endColor = originalLineColor;
    }
}
