/*
 * Extends the rifle pipeline with a cooldown-gated grenade launcher, while shooting and magazine
 * reload work as in the plain rifle. Update cools a CoolDown every frame. When the cooldown allows
 * and the animator is in Shoot or Idle, FireGrenade heats the cooldown back to its maximum, spawns
 * a grenade prefab at the GreLauncherHole child and pushes it along the camera's view. Two seconds
 * later it plays the blast, shakes the camera, applies an explosion to every BaseZombie in the
 * scene and cleans up. GetAbilityCoolDownTime exposes the remaining cooldown.
 */
using UnityEngine;

public class GunM4A1VIP : BaseGun
{

    int shootID, reloadID, changeWeaponID, idleID;

    private GunFlare gunFlare;

    private FiringComp firingComp;

    private BulletRenderer bulletRenderer;

    private AccuracyProcessor accProcessor;

    private BulletTracing bulletTrace;

    /// <summary>
    /// Child transform found by name in Start; grenades spawn at its position.
    /// </summary>
    private Transform grenadeLaunchHole;

    /// <summary>
    /// Created in Start from Configurator's launch cooldown; null before that.
    /// </summary>
    private CoolDown coolDownGrenadeLaunch;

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

        this.grenadeLaunchHole = Utils.FindDeepChild(this.transform, "GreLauncherHole");

        // Unity calls Start before a component's first Update, so the Cool call in Update finds
        // this set.
        coolDownGrenadeLaunch = new CoolDown(Configurator.Ins.GetM4A1VIPLaunchCoolDownTime());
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

        LeanTween.rotateAroundLocal(owner.gameObject, Vector3.right, -reCoil, 0);
        LeanTween.rotateAroundLocal(owner.gameObject, Vector3.right, reCoil, Configurator.Ins.GetRecoilSpeed());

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
        SoundPlayer.Ins.playSound(Constants.ZCSound.M4A1_ReloadClipOut.ToString());
    }

    protected override void OnFinishedSetGunProperties()
    {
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

    void Update()
    {
        // Advances the cooldown by frame time each frame; IsCool then tells FireGrenade whether
        // the launcher is ready.
        this.coolDownGrenadeLaunch.Cool(Time.deltaTime);
    }

    internal bool FireGrenade()
    {
        // Returns false without side effects while cooling; a launch outside Shoot or Idle also
        // returns false and leaves the cooldown untouched.
        if (!this.coolDownGrenadeLaunch.IsCool()) return false;

        if (IsAnimating(shootID) || IsAnimating(idleID))
        {
            SoundPlayer.Ins.playSound(Constants.ZCSound.M4A1_GreLaunch.ToString());

            // Restarts the cooldown at its full length, so the next launch must wait the whole
            // configured time.
            this.coolDownGrenadeLaunch.Heat(this.coolDownGrenadeLaunch.GetMaxValue());

            animator.SetTrigger("TriggerAbility");

            var createdGrenade = Instantiate(
                ResourceLoader.Ins.Load<Object>("InGameWeapon/Grenade")) as GameObject;
            createdGrenade.transform.position = grenadeLaunchHole.position;
            // VelocityChange ignores mass: the grenade leaves at 10 units per second along the
            // camera's forward direction, and its Rigidbody moves it from there.
            createdGrenade.GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * 10, ForceMode.VelocityChange);

            // The blast is timed, not triggered by contact: after 2 s the grenade's current
            // position becomes the explosion centre.
            Invoker.invoke(() =>
            {
                // No blast once the gun is gone with its mission.
                if (this == null) return;
                SoundPlayer.Ins.playSound(Constants.ZCSound.GrenadeBoom.ToString());
                var grenadeFx = Instantiate(
                    ResourceLoader.Ins.Load<Object>("Fx/GrenadeExplo")) as GameObject;
                grenadeFx.transform.position = createdGrenade.transform.position;

                Camera.main.gameObject.GetComponent<CameraShake>().ShakeCamera(1.5f, 0.05f);

                // Every BaseZombie in the scene receives the explosion with the grenade position
                // and 25; how distance affects it is left to ApplyExplosion.
                BaseZombie[] zombies = FindObjectsOfType<BaseZombie>();
                foreach (BaseZombie zombie in zombies)
                {
                    zombie.ApplyExplosion(createdGrenade.transform.position, 25);
                }

                Destroy(createdGrenade);
                // The effect object lives 2 s more before removal.
                Invoker.invoke(()=> { Destroy(grenadeFx); }, 2f);
            }, 2);

            return true;
        }

        return false;
    }

    internal float GetAbilityCoolDownTime()
    {
        // Returns 0 before Start has built the cooldown, so a caller polling early sees no wait.
        if (this.coolDownGrenadeLaunch == null) return 0;

        return this.coolDownGrenadeLaunch.GetValue();
    }
}
