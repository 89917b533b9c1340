/*
 * Drives an automatic rifle through a component pipeline. FiringComp gates shots and calls
 * OnTimeToShoot, which starts the Shoot clip. OnBulletOut performs each shot: it plays the sound,
 * renders the flare, takes an aim ray from AccuracyProcessor, kicks and restores the owner's
 * rotation, traces the hit and draws the tracer. Awake reads the sibling components and registers
 * callbacks, and Start hashes the animator states that gate each action. A reload closes
 * FiringComp's trap door, and a delayed call reopens it and refills once the reload clip should be
 * over.
 */
using UnityEngine;

public class GunM4A1 : BaseGun
{

    private int shootID, reloadID, changeWeaponID, idleID;

    private GunFlare gunFlare;

    private FiringComp firingComp;

    private BulletRenderer bulletRenderer;

    private AccuracyProcessor accProcessor;

    private BulletTracing bulletTrace;

    void Awake()
    {
        BaseAwake();
        reloadLen = 2.5f;
        base.offset = new Vector3(0.03f, -1.56f, 0);
        showDownLen = 0.625f;
        accuracyPerShot = 20;

        gunFlare = GetComponent<GunFlare>();

        firingComp = GetComponent<FiringComp>();
        bulletRenderer = GetComponent<BulletRenderer>();
        accProcessor = GetComponent<AccuracyProcessor>();
        bulletTrace = GetComponent<BulletTracing>();

        firingComp.SetActionWhenFirable(OnTimeToShoot);
        // Running out of rounds starts a reload, which still needs the Shoot or Idle state and
        // spare ammo in Controller.
        firingComp.SetActionWhenOutOfBullet(() => { OnPressReload(); });
    }

    private void OnTimeToShoot()
    {
        if (IsAnimating(shootID) || IsAnimating(idleID))
        {
            animator.SetTrigger("TriggerShoot");
        }
    }

    // Use this for initialization
    void Start()
    {
        BaseStart();

        shootID = Animator.StringToHash("Shoot");
        reloadID = Animator.StringToHash("Reload");
        changeWeaponID = Animator.StringToHash("ChangeWeapon");
        idleID = Animator.StringToHash("Idle");
    }

    public override void PullTrigger()
    {
        firingComp.PullTrigger();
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
        // Weapon switching is refused (false) unless the animator is in Idle, so the caller can
        // tell whether the swap started.
        if (!IsAnimating(idleID)) return false;

        animator.SetTrigger("TriggerChangeWeapon");
        return true;
    }

    public override void PerformShowUp() 
    {
        animator.SetTrigger("TriggerShowWeapon");
    }

    public override void OnBulletOut()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.M4A1_Fire.ToString());

        gunFlare.Render();

        var ray = accProcessor.GetAimRay(true);

        // The zero-duration rotate applies the kick at once; the second tween undoes it over
        // Configurator's recoil speed.
        LeanTween.rotateAroundLocal(owner.gameObject, Vector3.right, -reCoil, 0);
        LeanTween.rotateAroundLocal(owner.gameObject, Vector3.right, reCoil, Configurator.Ins.GetRecoilSpeed());

        var hitInfo = bulletTrace.Trace(ray, this.maxDistance, damagePerShot);

        bulletRenderer.Render(ray, hitInfo);
    }

    public override void OnPressReload()
    {
        if (IsAnimating(shootID) || IsAnimating(idleID))
        {
            // Skipped when the clip is already full or Controller reports no spare rounds for the
            // gun in use.
            if (!firingComp.IsMaxBullet() && Controller.Ins.GetUsingGunAvailableBullets() > 0)
            {
                firingComp.SetTrapDoorOpen(false);
                animator.SetTrigger("TriggerReload");
                // Fires GetAnimReloadLen() plus 0.2 s after the trigger; until then the trap door
                // is left closed.
                Invoker.invoke(()=>
                {
                    firingComp.SetTrapDoorOpen(true);
                    firingComp.Reload();
                }, GetAnimReloadLen()+0.2f);
            }
        }
    }

    public void OnAnimReloadClipOut()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.M4A1_ReloadClipOut.ToString());
    }

    protected override void OnFinishedSetGunProperties()
    {
        // Relies on Awake having fetched firingComp and accProcessor; the canvas width and height
        // from Controller and the main camera go to the accuracy setup.
        firingComp.Init(fireRate, clipSize);
        accProcessor.Init(accuracyPerShot, maxAccuracy, Controller.Ins.getCanvasRect().rect.width, Controller.Ins.getCanvasRect().rect.height, Camera.main);
    }

    public void OnAnimReloadClipIn()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.M4A1_ReloadClipIn.ToString());
    }

    public void OnAnimReloadDeploy()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.M4A1_ReloadDeploy.ToString());
    }
}
