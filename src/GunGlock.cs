/*
 * Drives a pistol by joining sibling components. FiringComp decides when a shot may happen and
 * calls back into this class, which starts the Shoot animation. OnBulletOut then does the work of
 * each shot: sound, flare, aim ray, recoil, hit trace and tracer rendering. Awake fetches the
 * components and wires the callbacks, Start hashes the animator state names, and
 * OnFinishedSetGunProperties hands the base-class stats to FiringComp and AccuracyProcessor. A
 * reload closes FiringComp's trap door, plays the reload clip and refills after a delay.
 */
using UnityEngine;

public class GunGlock : BaseGun
{

    private FiringComp firingComp;

    private GunFlare gunFlare;

    private BulletRenderer bulletRenderer;

    private AccuracyProcessor accProcessor;

    private BulletTracing bulletTrace;

    /// <summary>
    /// Animator state hashes filled in Start; they stay 0 until then.
    /// </summary>
    int idleID, shootID;

    public override void PullTrigger()
    {
        firingComp.PullTrigger();
    }

    public override void ReleaseTrigger()
    {
        firingComp.ReleaseTrigger();

        // Only Shoot or Idle return to idle, so releasing the trigger mid-reload or while
        // switching weapons leaves that clip running.
        if (IsAnimating(shootID) || IsAnimating(idleID))
        {
            animator.SetTrigger("TriggerIdle");
        }
    }

    void Awake()
    {
        BaseAwake();
        base.offset = new Vector3(-0.086f, -1.5f, -0.024f);
        reloadLen = 2.292f;
        showDownLen = 0.625f;
        accuracyPerShot = 20;

        gunFlare = GetComponent<GunFlare>();

        firingComp = GetComponent<FiringComp>();
        bulletRenderer = GetComponent<BulletRenderer>();
        accProcessor = GetComponent<AccuracyProcessor>();
        bulletTrace = GetComponent<BulletTracing>();

        // Runs when FiringComp allows a shot; the Shoot clip is only started from Shoot or Idle.
        firingComp.SetActionWhenFirable(() =>
        {
            if (IsAnimating(shootID) || IsAnimating(idleID))
            {
                animator.SetTrigger("TriggerShoot");
            }
        });

        // An empty clip starts a reload automatically, through the same checks as a manual press.
        firingComp.SetActionWhenOutOfBullet(OnPressReload);
    }

    protected override void OnFinishedSetGunProperties()
    {
        firingComp.Init(fireRate, clipSize);
        accProcessor.Init(accuracyPerShot, maxAccuracy, Controller.Ins.getCanvasRect().rect.width, Controller.Ins.getCanvasRect().rect.height, Camera.main);
    }

    // Use this for initialization
    void Start()
    {
        BaseStart();

        idleID = Animator.StringToHash("Idle");
        shootID = Animator.StringToHash("Shoot");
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

    public override void OnPressReload()
    {
        if (Controller.Ins.GetUsingGunAvailableBullets() == 0)
        {
            return;
        }

        if (IsAnimating(shootID) || IsAnimating(idleID))
        {
            if (!firingComp.IsMaxBullet() && Controller.Ins.GetUsingGunAvailableBullets() > 0)
            {
                firingComp.SetTrapDoorOpen(false);
                animator.SetTrigger("TriggerReload");
                // The trap door stays closed from the reload trigger until this delayed call,
                // which reopens it and refills after GetAnimReloadLen() plus 0.2 s.
                Invoker.invoke(() =>
                {
                    firingComp.SetTrapDoorOpen(true);
                    firingComp.Reload();
                }, GetAnimReloadLen() + 0.2f);
            }
        }
    }

    public override void OnBulletOut()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.Glock_Fire.ToString());

        gunFlare.Render();

        var ray = accProcessor.GetAimRay(true);

        // Recoil kick: rotate the owner by -reCoil around its local X axis at once (duration 0),
        // then tween +reCoil back over the configured speed, so the net rotation is zero.
        LeanTween.rotateAroundLocal(owner.gameObject, Vector3.right, -reCoil, 0);
        LeanTween.rotateAroundLocal(owner.gameObject, Vector3.right, reCoil, Configurator.Ins.GetRecoilSpeed());

        var hitInfo = bulletTrace.Trace(ray, this.maxDistance, damagePerShot);

        bulletRenderer.Render(ray, hitInfo);
    }

    public void OnAnimReloadClipIn()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.Glock_ReloadClipIn.ToString());
    }

    public void OnAnimReloadClipOut()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.Glock_ReloadClipOut.ToString());
    }

    public void OnAnimReloadDeploy()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.Glock_ReloadDeploy.ToString());

    }
}
