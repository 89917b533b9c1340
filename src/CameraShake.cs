using UnityEngine;

/// <summary>
/// Shakes the camera around its local position for a while, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    private float remain;
    private float amount;
    private Vector3 origin;

    public void ShakeCamera(float duration, float amount)
    {
        if (remain <= 0)
        {
            origin = transform.localPosition;
        }
        remain = duration;
        this.amount = amount;
    }

    void Update()
    {
        if (remain <= 0) return;
        remain -= Time.deltaTime;
        if (remain <= 0)
        {
            transform.localPosition = origin;
            return;
        }
        transform.localPosition = origin + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
    }
}
