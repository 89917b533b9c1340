using UnityEngine;

/// <summary>
/// On the main camera: follows the slow-motion bullet from behind until it reaches its target,
/// then snaps back to where the camera was. Runs on unscaled time, as the game is slowed down.
/// </summary>
public class SlowMoCam : MonoBehaviour
{
    const float followDistance = 0.5f;

    private Transform bullet;
    private Vector3 target, startPos;
    private Vector3 savedLocalPos;
    private Quaternion savedLocalRot;
    private bool following, saved;
    private float t;

    public void SlowMo(Vector3 target, Transform bullet)
    {
        this.target = target;
        this.bullet = bullet;
        if (!saved)
        {
            savedLocalPos = transform.localPosition;
            savedLocalRot = transform.localRotation;
            saved = true;
        }
        startPos = bullet.position;
        t = 0;
        following = true;
    }

    /// <summary>
    /// 0 when the bullet leaves the barrel, 1 when it reaches the target.
    /// </summary>
    public float GetT()
    {
        return t;
    }

    public void StopSlowMo()
    {
        following = false;
        bullet = null;
    }

    public void StopSlowMoAndLookAt(Transform t)
    {
        StopSlowMo();
        transform.LookAt(t);
    }

    public void SnapBack()
    {
        StopSlowMo();
        if (!saved) return;
        transform.localPosition = savedLocalPos;
        transform.localRotation = savedLocalRot;
        saved = false;
    }

    void Update()
    {
        if (!following || bullet == null) return;
        float total = (target - startPos).sqrMagnitude;
        t = total > 0 ? (float)System.Math.Min(1, System.Math.Sqrt((bullet.position - startPos).sqrMagnitude / total)) : 1;
        transform.position = bullet.position - bullet.forward * followDistance;
        transform.LookAt(bullet);
    }
}
