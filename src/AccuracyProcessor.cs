using UnityEngine;

/// <summary>
/// Spread of the aim in canvas units: each shot widens it by accuracyPerShot up to maxAccuracy,
/// and it eases back to zero while not shooting. The HUD's crosshair shows it.
/// </summary>
public class AccuracyProcessor : MonoBehaviour
{
    // Canvas units of spread recovered per second.
    const float recoverSpeed = 60f;

    private float accuracyPerShot;
    private float maxAccuracy;
    private float canvasWidth, canvasHeight;
    private Camera cam;
    private float spread;

    public void Init(float accuracyPerShot, float maxAccuracy, float canvasWidth, float canvasHeight, Camera cam)
    {
        this.accuracyPerShot = accuracyPerShot;
        this.maxAccuracy = maxAccuracy;
        this.canvasWidth = canvasWidth;
        this.canvasHeight = canvasHeight;
        this.cam = cam;
        spread = 0;
    }

    /// <summary>
    /// A ray through a random point of the current spread around the screen centre; a shot
    /// then widens the spread for the next one.
    /// </summary>
    public Ray GetAimRay(bool isShooting)
    {
        if (cam == null) cam = Camera.main;
        float sx = canvasWidth > 0 ? Screen.width / canvasWidth : 1;
        float sy = canvasHeight > 0 ? Screen.height / canvasHeight : 1;
        float half = spread * 0.5f;
        Vector3 point = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        if (isShooting)
        {
            point.x += Random.Range(-half, half) * sx;
            point.y += Random.Range(-half, half) * sy;
            spread = Mathf.Max(0, Mathf.Min(spread + accuracyPerShot, maxAccuracy));
            UpdateCrossHair();
        }
        return cam.ScreenPointToRay(point);
    }

    void Update()
    {
        if (spread <= 0) return;
        spread = Mathf.Max(0, spread - recoverSpeed * Time.deltaTime);
        UpdateCrossHair();
    }

    void UpdateCrossHair()
    {
        if (IngameHUD.Ins != null && gameObject.activeInHierarchy)
        {
            IngameHUD.Ins.SetCrossHairPrecision(spread);
        }
    }
}
