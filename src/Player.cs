using UnityEngine;
using ZCGun = Constants.ZCGun;

/// <summary>
/// On PlayerContainer: the player's HP and armour, the two slot guns (children of the main
/// camera) and the HUD's actions on them.
/// </summary>
public class Player : MonoBehaviour
{
    const float maxHP = 100;
    // How far a thrown grenade flies at most, and what its blast hands each zombie.
    const float grenadeRange = 15f;
    const float grenadeDmg = 25f;
    const float grenadeFlyTime = 1f;

    private float curHP = maxHP;
    private BaseGun[] guns = new BaseGun[2];
    private ZCGun[] gunNames = new ZCGun[2];
    private int usingIdx;
    private bool changingWeapon, zoomed;
    private float normalFov;

    public void CreateGun(ZCGun slot1, ZCGun slot2)
    {
        Transform cam = Camera.main.transform;
        normalFov = Camera.main.fieldOfView;
        ZCGun[] slots = { slot1, slot2 };
        for (int i = 0; i < 2; i++)
        {
            if (slots[i] == ZCGun.None) continue;
            GameObject go = Instantiate(ResourceLoader.Ins.GetMiscResource(slots[i] + "_WithHand")) as GameObject;
            BaseGun gun = go.GetComponent<BaseGun>();
            go.transform.SetParent(cam);
            go.transform.localPosition = gun.GetOffset();
            GunConfigurator cfg = Configurator.Ins.GetGunConfig(slots[i]);
            GunTechnicalProperties p = Controller.Ins.CreatePlayerGunProperties(cfg);
            // The animation's own length as base makes a reload last exactly p.reloadTime.
            gun.SetProperties(p.dmg, p.fRate, p.acc, p.reCoil, gun.GetAnimReloadLen(), p.reloadTime, cfg.clipSize);
            guns[i] = gun;
            gunNames[i] = slots[i];
        }
        usingIdx = guns[0] != null ? 0 : 1;
        if (guns[1 - usingIdx] != null) guns[1 - usingIdx].gameObject.SetActive(false);

        IngameHUD hud = IngameHUD.Ins;
        hud.setActionOnHoldDownFire(() =>
        {
            if (!changingWeapon) GetUsingGun().PullTrigger();
        });
        hud.setActionOnReleaseFire(() => GetUsingGun().ReleaseTrigger());
        hud.setActionOnPressReload(() =>
        {
            if (!changingWeapon) GetUsingGun().OnPressReload();
        });
        hud.SetActionOnPressChangeWeapon(ChangeWeapon);
        hud.SetActionWhenTouchAim(() => SetZoom(!zoomed));
        hud.SetActionWhenGrenadeLaunched(LaunchGrenade);
        hud.EnableGrenadeButton(GetUsingGun() is GunM4A1VIP);
    }

    /// <summary>
    /// The swap happens only if the gun in hand accepts to show down (it is idle); the other gun
    /// is in use from now on, and comes up once the show-down animation is over.
    /// </summary>
    void ChangeWeapon()
    {
        BaseGun old = GetUsingGun();
        if (changingWeapon || guns[1 - usingIdx] == null || !old.PerformShowDown()) return;
        changingWeapon = true;
        ZoomOut();
        usingIdx = 1 - usingIdx;
        IngameHUD.Ins.EnableGrenadeButton(GetUsingGun() is GunM4A1VIP);
        Invoker.invoke(() =>
        {
            if (this == null) return;
            old.gameObject.SetActive(false);
            GetUsingGun().gameObject.SetActive(true);
            GetUsingGun().PerformShowUp();
            changingWeapon = false;
        }, old.GetAnimShowDownLen());
    }

    void LaunchGrenade()
    {
        GunM4A1VIP gun = GetUsingGun() as GunM4A1VIP;
        if (gun != null && !changingWeapon && gun.FireGrenade())
        {
            IngameHUD.Ins.CountDownGrenadeLaucher(gun.GetAbilityCoolDownTime(), Configurator.Ins.GetM4A1VIPLaunchCoolDownTime());
        }
    }

    void SetZoom(bool zoom)
    {
        zoomed = zoom;
        Camera.main.fieldOfView = zoom ? normalFov * 0.5f : normalFov;
        IngameHUD.Ins.ShowAimHUD(zoom);
    }

    public void ZoomOut()
    {
        if (zoomed) SetZoom(false);
    }

    public BaseGun GetUsingGun()
    {
        return guns[usingIdx];
    }

    public ZCGun GetUsingGunName()
    {
        return gunNames[usingIdx];
    }

    public Vector3 GetBarrelPosition()
    {
        return GetUsingGun().GetBarrel().position;
    }

    /// <summary>
    /// Armour takes the damage first (saved later by Controller), what it cannot hold goes to HP.
    /// Returns true when this hit kills.
    /// </summary>
    public bool TakeDamaged(int dmg, out bool tookDamagedForItem)
    {
        tookDamagedForItem = false;
        PlayerSave save = PlayerSave.Ins;
        if (save.armorRemainHP > 0 && dmg > 0)
        {
            int absorbed = Mathf.Min(dmg, save.armorRemainHP);
            save.armorRemainHP -= absorbed;
            dmg -= absorbed;
            tookDamagedForItem = true;
        }
        curHP = Mathf.Max(0, curHP - dmg);
        return curHP <= 0;
    }

    public bool IsAlive()
    {
        return curHP > 0;
    }

    public float GetCurHP()
    {
        return curHP;
    }

    public float GetMaxHP()
    {
        return maxHP;
    }

    public float GetHPRatio()
    {
        return curHP / maxHP;
    }

    public void SetCurHP(int hp)
    {
        curHP = hp;
    }

    public int GetCurArmor()
    {
        return PlayerSave.Ins.armorRemainHP;
    }

    public int GetMaxArmor()
    {
        return Configurator.Ins.GetListArmorCfg()[Mathf.Max(1, PlayerSave.Ins.armorLevelNum) - 1].hp;
    }

    /// <summary>
    /// Controller has already spent the grenade. It flies to what the camera looks at (at most
    /// grenadeRange away) and blows there; each zombie judges its own distance in ApplyExplosion.
    /// </summary>
    public void ThrowGrenade()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.FireInTheHole.ToString());
        Transform cam = Camera.main.transform;
        RaycastHit hit;
        Vector3 target = cam.position + cam.forward * grenadeRange;
        if (Physics.Raycast(new Ray(cam.position, cam.forward), out hit, grenadeRange, ~LayerMask.GetMask("player", "Ignore Raycast")))
        {
            target = hit.point;
        }
        GameObject grenade = Instantiate(ResourceLoader.Ins.Load<Object>("InGameWeapon/Grenade", true)) as GameObject;
        grenade.transform.position = cam.position;
        LeanTween.move(grenade, target, grenadeFlyTime);
        Invoker.invoke(() =>
        {
            // The mission may have been left meanwhile.
            if (this == null) return;
            SoundPlayer.Ins.playSound(Constants.ZCSound.GrenadeBoom.ToString());
            GameObject fx = Instantiate(ResourceLoader.Ins.Load<Object>("Fx/GrenadeExplo", true)) as GameObject;
            fx.transform.position = target;
            Camera.main.GetComponent<CameraShake>().ShakeCamera(1.5f, 0.05f);
            foreach (BaseZombie zombie in FindObjectsOfType<BaseZombie>())
            {
                zombie.ApplyExplosion(target, grenadeDmg);
            }
            Destroy(grenade);
            Invoker.invoke(() => { Destroy(fx); }, 2f);
        }, grenadeFlyTime);
    }
}
