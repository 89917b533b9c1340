/*
 * Moves a zombie across the ground plane toward the player, then strikes every attackInterval
 * seconds while within attackRange by firing PlayerGetHit. It also takes damage from gun hits,
 * explosions and tesla. Awake collects the colliders of direct children and listens for the shared
 * GunHit event, and OnGunHit ignores any hit whose raycast collider is not one of them, so a
 * broadcast hit acts only on the zombie it struck. The isDead flag is set before Die runs or is
 * deferred to slow motion, which keeps Update and later hits from acting on a dying zombie.
 */
using System.Collections.Generic;
using UnityEngine;
using ZCEvent = Constants.ZCEvent;
using ZCZombie = Constants.ZCZombie;
using ZCSound = Constants.ZCSound;
using ZCGun = Constants.ZCGun;
using HitLimp = Constants.HitLimp;

/// <summary>
/// A zombie walks to the player and hits him while in reach. Its colliders are direct children
/// named after Constants.HitLimp (Head, LeftHand, ..., Body); the type comes from its name.
/// </summary>
public class BaseZombie : MonoBehaviour
{
    /// <summary>
    /// Walking stops at exactly this flat distance from the player, and attacking starts there.
    /// </summary>
    const float attackRange = 1.5f;
    /// <summary>
    /// attackWait starts at 0, so the first strike lands on the first in-range frame and later ones
    /// every 1.5 s.
    /// </summary>
    const float attackInterval = 1.5f;
    /// <summary>
    /// Compared squared (25) against the squared distance in ApplyExplosion, which avoids a square
    /// root.
    /// </summary>
    const float explosionRange = 5.0f;
    /// <summary>
    /// A head hit of 30 damage removes 60 HP.
    /// </summary>
    const float headShotMul = 2.0f;

    public float speed = 1.0f;

    private int dmg = 10;
    private float curHP = 100;
    private bool isDead = false;
    private float attackWait = 0;
    private ZCZombie zombieName;
    /// <summary>
    /// Holds the colliders of direct children only, filled in Awake; OnGunHit uses it to claim hits
    /// and Die disables every one of them.
    /// </summary>
    private List<Collider> colliders = new List<Collider>();

    void Awake()
    {
        foreach (Transform child in transform)
        {
            Collider col = child.GetComponent<Collider>();
            if (col != null)
            {
                colliders.Add(col);
            }
        }
        // Every zombie hears every GunHit, and OnGunHit filters the hits by collider.
        EventManager.registerIfNotRegister(ZCEvent.GunHit.ToString(), OnGunHit);
    }

    void Start()
    {
        zombieName = Controller.Ins.GetZombie(gameObject.name);
    }

    void OnDestroy()
    {
        // Without removal, a destroyed zombie would still be called on later hits.
        EventManager.removeListener(ZCEvent.GunHit.ToString(), OnGunHit);
    }

    void Update()
    {
        Player player = Controller.Ins.GetPlayer();
        if (isDead || player == null)
        {
            return;
        }
        Vector3 toPlayer = player.transform.position - transform.position;
        // Zeroing y keeps LookAt from tilting the zombie and makes distance and movement
        // horizontal.
        toPlayer.y = 0;
        transform.LookAt(transform.position + toPlayer);
        float dist = (float)System.Math.Sqrt(toPlayer.sqrMagnitude);
        if (dist > attackRange)
        {
            // The cap stops the zombie at attackRange instead of passing it: with dist 1.6 and
            // speed * deltaTime 0.3, it moves only 0.1.
            float step = Mathf.Min(speed * Time.deltaTime, dist - attackRange);
            // toPlayer * (step / dist) is a vector of length step pointing at the player.
            transform.position = transform.position + toPlayer * (step / dist);
            return;
        }
        // The countdown only runs while in range, and it keeps its remaining time if the player
        // steps away.
        attackWait -= Time.deltaTime;
        if (attackWait <= 0)
        {
            attackWait = attackInterval;
            PlayerGetHitInfo info = new PlayerGetHitInfo();
            info.zombie = zombieName;
            info.dmg = dmg;
            EventManager.fire(ZCEvent.PlayerGetHit.ToString(), info, false);
        }
    }

    private void OnGunHit(object data)
    {
        HitInfo hitInfo = data as HitInfo;
        if (isDead || !colliders.Contains(hitInfo.rayCastInfo.collider))
        {
            return;
        }
        Collider col = hitInfo.rayCastInfo.collider;
        HitLimp limp;
        // The limb is read from the collider's name, and a name that is not a HitLimp counts as
        // Body.
        if (!System.Enum.TryParse(col.name, out limp))
        {
            limp = HitLimp.Body;
        }
        Controller.Ins.DrawZombieHitBlood(hitInfo.rayCastInfo.point);
        TakeDamage(limp == HitLimp.Head ? hitInfo.damage * headShotMul : hitInfo.damage);

        if (limp == HitLimp.Head)
        {
            MissionHandler.Ins.OnHeadShot();
            // The payload tells listeners whether this headshot was the kill.
            EventManager.fire(ZCEvent.BulletHitHead.ToString(), curHP == 0, false);
        }
        if (curHP > 0)
        {
            return;
        }
        // The killing shot takes the limb it hits off.
        if (limp == HitLimp.LeftHand || limp == HitLimp.RightHand)
        {
            col.gameObject.SetActive(false);
            MissionHandler.Ins.OnDismemberArm();
        }
        else if (limp == HitLimp.LeftLeg || limp == HitLimp.RightLeg)
        {
            col.gameObject.SetActive(false);
            MissionHandler.Ins.OnDisemberLeg();
        }
        // Set before slow motion, because Die then waits as a callback while more hits and Update
        // must already skip this zombie.
        isDead = true;
        if (Controller.Ins.CanPerformSlowMo(this))
        {
            Controller.Ins.PerformSlowMo(this, hitInfo, Die);
        }
        else
        {
            Die();
        }
    }

    private void TakeDamage(float damage)
    {
        // Clamping makes the curHP == 0 checks mean death: 100 HP minus 120 damage gives 0, not
        // -20.
        curHP = Mathf.Max(0, curHP - damage);
    }

    /// <summary>
    /// Explosion and tesla damage kill at once, with no limb loss, no headshot count and no slow
    /// motion.
    /// </summary>
    private void TakeDamageOrDie(float damage)
    {
        if (isDead)
        {
            return;
        }
        TakeDamage(damage);
        if (curHP == 0)
        {
            isDead = true;
            Die();
        }
    }

    private void Die()
    {
        foreach (Collider col in colliders)
        {
            col.enabled = false;
        }
        if (zombieName == ZCZombie.Boomer)
        {
            SoundPlayer.Ins.playSound(ZCSound.Boomer_Die.ToString(), false, false);
        }
        else
        {
            // Other zombies' death sound depends on whether the player holds the KSG at that
            // moment.
            bool byKSG = Controller.Ins.GetPlayer().GetUsingGunName() == ZCGun.KSG;
            SoundPlayer.Ins.playSound((byKSG ? ZCSound.ZombieDieByKSG : ZCSound.ZombieDieNormal).ToString(), false, false);
        }
        EventManager.fire(ZCEvent.ZombieDie.ToString(), this, false);
        Invoker.invoke(() =>
        {
            // Unity's overloaded null check skips objects already destroyed before the delayed
            // callback runs.
            if (this != null)
            {
                Destroy(gameObject);
            }
        }, Configurator.Ins.GetDestroyBodySec());
    }

    public float GetCurrentHP()
    {
        return curHP;
    }

    public void SetInitHP(float hp)
    {
        curHP = hp;
    }

    public void SetDmg(int dmg)
    {
        this.dmg = dmg;
    }

    public void ApplyExplosion(Vector3 pos, float dmg)
    {
        // Damage applies only within 5 units of the blast centre: a zombie 4 units away is hit,
        // one 6 away is not.
        if ((transform.position - pos).sqrMagnitude <= explosionRange * explosionRange)
        {
            TakeDamageOrDie(dmg);
        }
    }

    public void OnHitByTesla(float dmg)
    {
        TakeDamageOrDie(dmg);
    }
}
