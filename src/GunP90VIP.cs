/*
 * Submachine gun with a laser sight drawn by a LineRenderer from laserSource toward the aim, while
 * shooting and reload follow the plain magazine-gun flow. Update refreshes the laser's two points
 * at most every 0.05 s using a fresh aim ray. Weapon switching hides the laser, showing the weapon
 * brings it back after 1 s, and a ThrowGrenade event hides a visible laser for 2 s. The event
 * listener is registered in Start and removed in OnDestroy, so a destroyed gun is not called back.
 */
using UnityEngine;

public class GunP90VIP : BaseGun
{
    /// <summary>
    /// The active flag of this renderer's GameObject is the laser's visibility.
    /// </summary>
    public LineRenderer laserRenderer;
    public Transform laserSource;

    int shootID, reloadID, changeWeaponID, idleID;

    private GunFlare gunFlare;

    private FiringComp firingComp;

    private BulletRenderer bulletRenderer;

    private AccuracyProcessor accProcessor;

    private BulletTracing bulletTrace;

    void Awake()
    {
        BaseAwake();
        reloadLen = 2.292f;
        base.offset = new Vector3(0.083f, -1.534f, 0.225f);
        showDownLen = 0.625f;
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

        EventManager.registerIfNotRegister(Constants.ZCEvent.ThrowGrenade.ToString(), OnThrowGrenade);
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.ThrowGrenade.ToString(), OnThrowGrenade);
    }

    private void OnThrowGrenade(object obj)
    {
        // Only a laser that is currently showing is hidden and later restored; a hidden one, such
        // as while switched away, stays hidden.
        if (this.laserRenderer.gameObject.activeSelf)
        {
            this.laserRenderer.gameObject.SetActive(false);
            Invoker.invoke(() =>
            {
                this.laserRenderer.gameObject.SetActive(true);
            }, 2); //simple wait for 2 sec
        }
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
        if (!IsAnimating(idleID)) return false;
        
        animator.SetTrigger("TriggerChangeWeapon");

        // The laser is hidden only once the switch has been accepted.
        this.laserRenderer.gameObject.SetActive(false);

        return true;
    }

    public override void PerformShowUp()
    {
        animator.SetTrigger("TriggerShowWeapon");

        // The laser reappears 1 s after the show-up trigger rather than at once.
        Invoker.invoke(() =>
        {
            this.laserRenderer.gameObject.SetActive(true);
        }, 1);
    }

    public override void OnBulletOut()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.P90_Fire.ToString());

        gunFlare.Render();

        var ray = accProcessor.GetAimRay(true);

        LeanTween.rotateAroundLocal(owner.gameObject, Vector3.right, -reCoil, 0);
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
                firingComp.SetTrapDoorOpen(false);
                animator.SetTrigger("TriggerReload");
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

    /// <summary>
    /// Seconds since the laser was last repositioned.
    /// </summary>
    float aimElapse = 0;
    void Update()
    {
        this.aimElapse += Time.deltaTime;
        // Throttle: the timer resets to 0 rather than dropping by 0.05, so at 30 fps (about 0.033
        // s per frame) the laser moves every second frame, after about 0.067 s.
        if (this.aimElapse >= 0.05f) {
            this.aimElapse = 0;
            this.laserRenderer.SetPosition(0, this.laserSource.transform.position);
            var laserRay = accProcessor.GetAimRay(false);
            // The end point is 5 units from the aim ray's origin along its normalized direction,
            // not measured from laserSource.
            this.laserRenderer.SetPosition(1, laserRay.origin + laserRay.direction * 5f);
        }
    }
}
