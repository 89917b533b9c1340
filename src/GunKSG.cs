/*
 * Drives a pump shotgun that reloads one shell at a time through animator states. A reload press
 * closes FiringComp's trap door and starts the reload animation. Each OnAnimPutBulletInFinish adds
 * one round and either loops Reload2 or moves on to Reload3 once the clip is full, and
 * OnAnimReload3Finish reopens the trap door 0.2 s later. Pulling the trigger during Reload2 with
 * rounds loaded jumps to Reload3 instead of firing. Shots pass an extra force vector to
 * BulletTracing along with the damage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GunKSG : BaseGun
{

    private int shootID, reloadID1, reloadID2, reloadID3, changeWeaponID, idleID;

    private GunFlare gunFlare;

    private FiringComp firingComp;

    private BulletRenderer bulletRenderer;

    private AccuracyProcessor accProcessor;

    private BulletTracing bulletTrace;

    void Awake()
    {
        BaseAwake();
        reloadLen = 2.5f;
        base.offset = new Vector3(-0.036f, -1.69f, -0.153f);
        showDownLen = 0.625f;
        accuracyPerShot = 20;

        gunFlare = GetComponent<GunFlare>();

        firingComp = GetComponent<FiringComp>();
        bulletRenderer = GetComponent<BulletRenderer>();
        accProcessor = GetComponent<AccuracyProcessor>();
        bulletTrace = GetComponent<BulletTracing>();

        firingComp.SetActionWhenFirable(OnTimeToShoot);
        firingComp.SetActionWhenOutOfBullet(OnPressReload);
    }

    /// <summary>
    /// Reload2 is also allowed here, so a shot request arriving mid-loop can still start the Shoot
    /// clip.
    /// </summary>
    private void OnTimeToShoot()
    {
        if (IsAnimating(shootID) || IsAnimating(idleID) || IsAnimating(reloadID2))
        {
            animator.SetTrigger("TriggerShoot");
        }
    }

    // Use this for initialization
    void Start()
    {
        BaseStart();
        // Hash all animation names for performance
        shootID = Animator.StringToHash("Shoot");
        reloadID1 = Animator.StringToHash("Reload1");
        reloadID2 = Animator.StringToHash("Reload2");
        reloadID3 = Animator.StringToHash("Reload3");
        changeWeaponID = Animator.StringToHash("ChangeWeapon");
        idleID = Animator.StringToHash("Idle");
    }

    public override void PullTrigger() 
    {
        // Interrupts the shell loop: with at least one round loaded, the trigger ends the reload
        // (Reload3) rather than reaching FiringComp.
        if (IsAnimating(reloadID2) && firingComp.GetRemainBullet() > 0)
        {
            animator.SetTrigger("TriggerReload3");
        }
        else 
        {
            firingComp.PullTrigger(); 
        }
    }

    public override void ReleaseTrigger()  
    {
        firingComp.ReleaseTrigger(); 

        if (IsAnimating(shootID) || IsAnimating(idleID)) 
        {
            animator.SetTrigger("TriggerIdle");
        }
    }

    public override bool PerformShowDown()
    {
        if (!IsAnimating(idleID)) return false;

        animator.SetTrigger("TriggerChangeWeapon");
        return true;
    }

    public override void PerformShowUp()
    {
        animator.SetTrigger("TriggerShowWeapon");
    }

    public void OnAnimKSGReload()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.KSG_ReloadAfterShoot.ToString());
    }

    public void OnAnimReload3Finish()
    {
        Invoker.invoke(() =>
        {
            firingComp.SetTrapDoorOpen(true);
        }, 0.2f);
    }

    public override void OnBulletOut()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.KSG_Fire.ToString());

        gunFlare.Render();

        var ray = accProcessor.GetAimRay(true);

        LeanTween.rotateAroundLocal(owner.gameObject, Vector3.right, -reCoil, 0);
        LeanTween.rotateAroundLocal(owner.gameObject, Vector3.right, reCoil, Configurator.Ins.GetRecoilSpeed());

        // Unity normalizes Ray.direction, so the force passed under HitInfo.bulletForce has length
        // 200 along the shot.
        var extra = new Dictionary<string, object>();
        extra.Add(HitInfo.bulletForce, ray.direction * 200);

        var hitInfo = bulletTrace.Trace(ray, this.maxDistance, damagePerShot, extra);

        bulletRenderer.Render(ray, hitInfo);
    }

    /// <summary>
    /// No timed Reload call is scheduled here; rounds are added by OnAnimPutBulletInFinish and the
    /// trap door is reopened by OnAnimReload3Finish.
    /// </summary>
    public override void OnPressReload()
    {
        if (IsAnimating(shootID) || IsAnimating(idleID))
        {
            if (!firingComp.IsMaxBullet() && Controller.Ins.GetUsingGunAvailableBullets() > 0)
            {
                firingComp.SetTrapDoorOpen(false);
                animator.SetTrigger("TriggerReload");
            }
        }
    }

    protected override void OnFinishedSetGunProperties()
    {
        firingComp.Init(fireRate, clipSize);
        accProcessor.Init(accuracyPerShot, maxAccuracy, Controller.Ins.getCanvasRect().rect.width, Controller.Ins.getCanvasRect().rect.height, Camera.main);
    }

    public void OnAnimPutBulletInFinish()
    {
        firingComp.Reload(1);

        SoundPlayer.Ins.playSound(Constants.ZCSound.KSG_PutBulletIn.ToString());

        // Example: with clipSize 8, if the count reads 7 after Reload(1), the Reload2 loop is
        // retriggered for another shell; at 8 it proceeds to Reload3. Both branches act only while
        // in Reload2.
        if (firingComp.GetRemainBullet() < clipSize)
        {
            if (IsAnimating(reloadID2))
            {
                animator.SetTrigger("TriggerReload2");
            }
        }
        else
        {
            if (IsAnimating(reloadID2))
            {
                animator.SetTrigger("TriggerReload3");
            }
        }
    }
}
