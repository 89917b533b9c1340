using System;
using UnityEngine;

/// <summary>
/// Clip and fire rate of one gun: while the trigger is held and the trap door is open, a shot
/// goes out every fireRate seconds; an empty clip asks the gun to reload, and reloads take
/// bullets from the saved reserve of the gun in use.
/// </summary>
public class FiringComp : MonoBehaviour
{
    private Action actionWhenFirable;
    private Action actionWhenOutOfBullet;
    private BaseGun gun;
    private float fireInterval = 1f;
    private float wait;
    private int clipSize;
    private int remainBullet;
    private bool triggerPulled;
    private bool trapDoorOpen = true;
    private bool outOfAmmo;

    void Awake()
    {
        gun = GetComponent<BaseGun>();
    }

    public void Init(float fireRate, int clipSize)
    {
        // fireRate is the time between shots: the shop shows a smaller value as a faster gun.
        fireInterval = fireRate;
        this.clipSize = clipSize;
        remainBullet = clipSize;
    }

    public void SetActionWhenFirable(Action a)
    {
        actionWhenFirable = a;
    }

    public void SetActionWhenOutOfBullet(Action a)
    {
        actionWhenOutOfBullet = a;
    }

    public void PullTrigger()
    {
        triggerPulled = true;
        outOfAmmo = false;
    }

    public void ReleaseTrigger()
    {
        triggerPulled = false;
    }

    public void SetTrapDoorOpen(bool open)
    {
        trapDoorOpen = open;
    }

    public bool IsMaxBullet()
    {
        return remainBullet >= clipSize;
    }

    public int GetRemainBullet()
    {
        return remainBullet;
    }

    public void Reload()
    {
        Reload(clipSize - remainBullet);
    }

    /// <summary>
    /// Moves up to n bullets from the reserve into the clip. Controller takes the moved count
    /// (index 1 of the payload) off the saved reserve; with infinite bullets nothing is taken.
    /// </summary>
    public void Reload(int n)
    {
        n = Math.Min(n, clipSize - remainBullet);
        if (!Boosts.Ins.isInfinitedBullet)
        {
            n = Math.Min(n, GetReserve());
        }
        if (n < 0) n = 0;
        remainBullet += n;
        EventManager.fire(Constants.ZCEvent.OnGunReloaded.ToString(), new int[] { remainBullet, n });
    }

    int GetReserve()
    {
        return PlayerSave.Ins.GetGunSave(Controller.Ins.GetPlayer().GetUsingGunName()).currentBullet;
    }

    void Update()
    {
        if (wait > 0) wait -= Time.deltaTime;
        if (!triggerPulled || !trapDoorOpen)
        {
            if (wait < 0) wait = 0;
            return;
        }
        if (wait > 0)
        {
            return;
        }
        if (remainBullet <= 0)
        {
            // No-reload boost: the clip refills at once from the reserve.
            if (Boosts.Ins.isNoReload)
            {
                Reload();
            }
            if (remainBullet <= 0)
            {
                OnEmptyClip();
                return;
            }
        }
        wait += fireInterval;
        remainBullet--;
        if (actionWhenFirable != null) actionWhenFirable();
        gun.OnBulletOut();
        EventManager.fire(Constants.ZCEvent.OnBulletOut.ToString(), remainBullet);
    }

    void OnEmptyClip()
    {
        if (Boosts.Ins.isInfinitedBullet || GetReserve() > 0)
        {
            if (actionWhenOutOfBullet != null) actionWhenOutOfBullet();
        }
        else if (!outOfAmmo)
        {
            // Told once per trigger pull.
            outOfAmmo = true;
            EventManager.fire(Constants.ZCEvent.OutOfAmmo.ToString());
        }
    }
}
