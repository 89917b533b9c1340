/*
 * Drives a submachine gun through the same magazine-gun flow. FiringComp decides when a shot is
 * allowed and calls back to start the Shoot animation, and OnBulletOut does the sound, flare, aim
 * ray, recoil, hit trace and tracer for each shot. Awake sets this gun's stats, including an
 * accuracyPerShot of 10, and wires the callbacks. Start hashes the animator states, and
 * OnFinishedSetGunProperties passes fire rate, clip size and accuracy data on. A reload closes
 * FiringComp's trap door, and a delayed call reopens it and refills.
 */
using UnityEngine;

public class GunP90 : BaseGun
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
        reloadLen = 2.292f;
        base.offset = new Vector3(0.079f, -1.523f, 0.137f);
        showDownLen = 0.625f;
        // Passed to AccuracyProcessor.Init in OnFinishedSetGunProperties along with maxAccuracy.
        accuracyPerShot = 10;

        gunFlare = GetComponent<GunFlare>();

        firingComp = GetComponent<FiringComp>();
        bulletRenderer = GetComponent<BulletRenderer>();
        accProcessor = GetComponent<AccuracyProcessor>();
        bulletTrace = GetComponent<BulletTracing>();

        firingComp.SetActionWhenFirable(OnTimeToShoot);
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

        // Only Shoot or Idle go back to Idle; a reload in progress is left alone.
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

    public override void OnBulletOut()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.P90_Fire.ToString());

        gunFlare.Render();

        var ray = accProcessor.GetAimRay(true);

        LeanTween.rotateAroundLocal(owner.gameObject, Vector3.right, -reCoil, 0);
        // The recoil returns over a fixed 0.075 s here instead of Configurator's recoil speed.
        LeanTween.rotateAroundLocal(owner.gameObject, Vector3.right, reCoil, 0.075f);

        var hitInfo = bulletTrace.Trace(ray, this.maxDistance, damagePerShot);

        bulletRenderer.Render(ray, hitInfo);
    }

    public override void OnPressReload()
    {
        if (IsAnimating(shootID) || IsAnimating(idleID))
        {
            if (!firingComp.IsMaxBullet() && Controller.Ins.GetUsingGunAvailableBullets() > 0)
            {
                // The trap door is closed before the reload clip starts and stays closed until the
                // delayed call reopens it and refills.
                firingComp.SetTrapDoorOpen(false);
                animator.SetTrigger("TriggerReload");
                // The delay is the reload clip length from GetAnimReloadLen plus 0.2 s.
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
        SoundPlayer.Ins.playSound(Constants.ZCSound.P90_ClipOut.ToString());
    }

    protected override void OnFinishedSetGunProperties()
    {
        firingComp.Init(fireRate, clipSize);
        accProcessor.Init(accuracyPerShot, maxAccuracy, Controller.Ins.getCanvasRect().rect.width, Controller.Ins.getCanvasRect().rect.height, Camera.main);
    }

    public void OnAnimReloadClipIn()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.P90_ClipIn.ToString());
    }

    public void OnAnimReloadDeploy()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.P90_Deploy.ToString());
    }
}
