using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Casts a shot along the aim ray and tells everyone what it hit through ZCEvent.GunHit.
/// </summary>
public class BulletTracing : MonoBehaviour
{
    /// <summary>
    /// The nearest collider within maxDistance (the player's own layer ignored). A hit on a
    /// zombie, its body or a limb, is tagged HitInfo.hitZombie with that BaseZombie. Returns the
    /// HitInfo even on a miss, with an empty rayCastInfo.
    /// </summary>
    public HitInfo Trace(Ray ray, float maxDistance, float damage, Dictionary<string, object> extra = null)
    {
        HitInfo hitInfo = new HitInfo();
        hitInfo.damage = damage;
        hitInfo.tagData = extra;
        RaycastHit hit;
        if (!Physics.Raycast(ray, out hit, maxDistance, ~LayerMask.GetMask("player", "Ignore Raycast")))
        {
            return hitInfo;
        }
        hitInfo.rayCastInfo = hit;
        for (Transform t = hit.collider.transform; t != null; t = t.parent)
        {
            BaseZombie zombie = t.GetComponent<BaseZombie>();
            if (zombie != null)
            {
                if (hitInfo.tagData == null) hitInfo.tagData = new Dictionary<string, object>();
                hitInfo.tagData[HitInfo.hitZombie] = zombie;
                break;
            }
        }
        EventManager.fire(Constants.ZCEvent.GunHit.ToString(), hitInfo);
        return hitInfo;
    }
}
