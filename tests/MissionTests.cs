/*
 * Drives whole missions through GameHost's text commands: tap and hold buttons, wait game time,
 * then read the screen dump or the live and stored save. ToMission moves from the booted Menu into
 * the first mission; every test calls it before acting, and some first change PlayerSave.Ins so
 * the mission starts with those guns, bullets, armour or medkits. Player, Firing and Reserve fetch
 * the current player, its gun's firing component and that gun's saved entry on each call.
 * ReloadSave parses the PlayerPrefs copy, so a matching assert shows that a change was written to
 * storage and not just held in memory.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using ZCGun = Constants.ZCGun;

public class MissionTests : TestBase
{
    // Menu -> quick play -> Fight: the first mission's scene, waiting for the tap to start.
    static void ToMission()
    {
        GameHost.Run("tap btnQuickPlay");
        GameHost.Wait(1);
        GameHost.Run("tap btnFight");
        GameHost.Wait(2);
    }

    /// <summary>
    /// Looked up again on each call, so after a scene change it returns the new scene's player.
    /// </summary>
    static Player Player() => GameObject.Find("PlayerContainer").GetComponent<Player>();

    /// <summary>
    /// The firing component of whichever gun is in hand at the time of the call, so its bullet
    /// count follows a weapon change.
    /// </summary>
    static FiringComp Firing() => Player().GetUsingGun().GetComponent<FiringComp>();

    /// <summary>
    /// Returns the save's own GunSave entry, so assigning to it, as the reload test does, changes
    /// the live save.
    /// </summary>
    static GunSave Reserve(ZCGun gun) => PlayerSave.Ins.GetGunSave(gun);

    // Turns the player to the head of the nearest standing zombie, as a drag would.
    static bool AimAtZombie()
    {
        // Orders by the square of each position's distance from the world origin, not from the
        // player; zombies at zero HP are skipped.
        BaseZombie z = Object.FindObjectsOfType<BaseZombie>().Where(b => b.GetCurrentHP() > 0)
            .OrderBy(b => b.transform.position.sqrMagnitude).FirstOrDefault();
        if (z == null) return false;
        Player().transform.LookAt(z.transform.Find("Head").position);
        return true;
    }

    [Fact]
    public void MissionWonByShootingEveryWave()
    {
        long dollar = PlayerSave.Ins.dollar;
        int exp = PlayerSave.Ins.exp;
        MapDataParser.Map map = Configurator.Ins.GetMapData(1);
        ToMission();
        Assert.Contains("Ammo1: 12/", GameHost.Show());
        GameHost.Run("tap TapToStart");
        GameHost.Run("hold btnFire");
        // At most 1200 passes of 0.2 s, about 240 s of game time. Each pass aims again and holds
        // fire again, so the turn towards a new zombie comes before the shot.
        for (int i = 0; i < 1200 && !MissionResultData.Ins.isWin; i++)
        {
            if (AimAtZombie()) GameHost.Run("hold btnFire");
            GameHost.Wait(0.2f);
        }
        Assert.True(MissionResultData.Ins.isWin);
        // The HUD comes back once the last kill's slow-motion shot is over.
        GameHost.Wait(3.5f);
        Assert.Contains("Mission Success", GameHost.Show());
        Assert.True(MissionResultData.Ins.headShots > 0);
        // Dollars must rise by exactly the map's reward; experience is only checked as at least
        // the reward, because the game may add more.
        Assert.Equal(dollar + map.reward.dollar, PlayerSave.Ins.dollar);
        GameHost.Wait(4);
        string screen = GameHost.Show();
        Assert.Contains("Scene: Menu", screen);
        Assert.Contains("MissionResultScene", screen);
        Assert.True(PlayerSave.Ins.exp >= exp + map.reward.exp);
        // Reading the stored copy shows the reward was also written to PlayerPrefs.
        PlayerSave saved = ReloadSave();
        Assert.Equal(dollar + map.reward.dollar, saved.dollar);
    }

    static PlayerSave ReloadSave()
    {
        string json = PlayerPrefs.GetString("PlayerSave", "");
        return JsonUtility.FromJson<PlayerSave>(json);
    }

    [Fact]
    public void ReloadTakesBulletsFromTheSavedReserve()
    {
        // With 3 in reserve, a refill is capped by the reserve rather than by the space left in
        // the clip.
        Reserve(ZCGun.Glock).currentBullet = 3;
        ToMission();
        GameHost.Run("hold btnFire");
        GameHost.Wait(1.5f);
        GameHost.Run("release btnFire");
        int left = Firing().GetRemainBullet();
        // From a clip of 12, holding fire for 1.5 s must leave 1 to 8 bullets, so the reload has
        // space for all 3.
        Assert.InRange(left, 1, 8);
        GameHost.Run("tap btnReload");
        GameHost.Wait(3);
        // Only the 3 saved bullets can go in; the reserve is spent and shown.
        Assert.Equal(left + 3, Firing().GetRemainBullet());
        Assert.Equal(0, Reserve(ZCGun.Glock).currentBullet);
        Assert.Contains("Ammo2: 0", GameHost.Show());
        // Emptying the clip with no reserve left: the out-of-ammo prompt, no reload.
        GameHost.Run("hold btnFire");
        GameHost.Wait(5);
        Assert.Equal(0, Firing().GetRemainBullet());
        Assert.Contains("Out of ammo", GameHost.Show());
    }

    [Fact]
    public void KsgReloadsShellByShellAndStopsToFire()
    {
        PlayerSave.Ins.GetListGunSave()[0].equipped = false;
        // The first saved gun is unequipped and a KSG with 40 in reserve is added, so the mission
        // starts with the KSG in hand.
        PlayerSave.Ins.GetListGunSave().Add(new GunSave(ZCGun.KSG, true, 0, 40, 1));
        ToMission();
        Assert.Equal(ZCGun.KSG, Player().GetUsingGunName());
        GameHost.Run("hold btnFire");
        GameHost.Wait(3.5f);
        GameHost.Run("release btnFire");
        int left = Firing().GetRemainBullet();
        Assert.InRange(left, 3, 6);
        GameHost.Run("tap btnReload");
        // Shells go in one at a time, each taken from the reserve.
        int seen = left;
        // Waits in 0.1 s steps, up to 2 s, for the first shell; the next assert then expects one
        // shell in and the reserve at 39.
        for (int i = 0; i < 20 && Firing().GetRemainBullet() == left; i++) GameHost.Wait(0.1f);
        Assert.Equal(left + 1, Firing().GetRemainBullet());
        Assert.Equal(39, Reserve(ZCGun.KSG).currentBullet);
        GameHost.Wait(0.5f);
        Assert.Equal(left + 2, Firing().GetRemainBullet());
        // Pulling the trigger while loading ends the loop before the clip is full.
        GameHost.Run("tap btnFire");
        GameHost.Wait(3);
        Assert.InRange(Firing().GetRemainBullet(), left + 2, 7);
        // The reserve falls by the number of shells loaded: with left = 4 and a clip stopped at 6,
        // it must read 40 − 2 = 38.
        Assert.Equal(40 - (Firing().GetRemainBullet() - left), Reserve(ZCGun.KSG).currentBullet);
    }

    [Fact]
    public void GrenadeSpendsTheSavedCountAndHurtsZombiesInRange()
    {
        int grenades = PlayerSave.Ins.grenadeNum;
        ToMission();
        // Two unmoving 100 HP walkers, one 8 units away and one 40 away, so only the near one is
        // in blast range.
        BaseZombie near = Zombie(new Vector3(0, 0, 8));
        BaseZombie far = Zombie(new Vector3(0, 0, 40));
        Assert.Contains("Amount: x " + grenades, GameHost.Show());
        GameHost.Run("tap btnGrenade");
        GameHost.Wait(1.5f);
        Assert.Equal(grenades - 1, PlayerSave.Ins.grenadeNum);
        Assert.Contains("Amount: x " + (grenades - 1), GameHost.Show());
        // The stored count drops too, so the thrown grenade is spent in the save as well as on
        // screen.
        Assert.Equal(grenades - 1, ReloadSave().grenadeNum);
        Assert.True(near.GetCurrentHP() < 100);
        Assert.Equal(100, far.GetCurrentHP());
    }

    static BaseZombie Zombie(Vector3 pos)
    {
        // Spawns a Walker from the misc resources, sets its HP to 100 and its speed to 0, so it
        // stays where it is placed.
        GameObject go = Object.Instantiate(ResourceLoader.Ins.GetMiscResource("Walker")) as GameObject;
        go.transform.position = pos;
        BaseZombie z = go.GetComponent<BaseZombie>();
        z.SetInitHP(100);
        z.speed = 0;
        return z;
    }

    [Fact]
    public void ZombieHitsTakeArmourFirstThenHP()
    {
        PlayerSave.Ins.armorRemainHP = 30;
        ToMission();
        GameHost.Run("tap TapToStart");
        Player p = Player();
        // Steps one frame (1/30 s) at a time, up to 600 frames, until the HP is 50 or less. On
        // every frame the HP must still be 100 unless the armour is gone.
        for (int i = 0; i < 600 && p.GetCurHP() > 50; i++)
        {
            GameHost.Wait(1 / 30f);
            Assert.True(PlayerSave.Ins.armorRemainHP == 0 || p.GetCurHP() == 100);
        }
        // Walkers hit for 20: 30 armour leaves 10 of the second hit to the HP.
        Assert.Equal(0, PlayerSave.Ins.armorRemainHP);
        // After the armour is spent, each further hit costs 20 HP, so the HP lost stays at 10 more
        // than a multiple of 20.
        Assert.Equal(10f, (100 - p.GetCurHP()) % 20);
        GameHost.Wait(6);
        Assert.Equal(0, ReloadSave().armorRemainHP);
    }

    [Fact]
    public void BuyAmmoButtonBuysAPack()
    {
        GunConfigurator cfg = Configurator.Ins.GetGunConfig(ZCGun.Glock);
        long dollar = PlayerSave.Ins.dollar;
        int reserve = Reserve(ZCGun.Glock).currentBullet;
        ToMission();
        GameHost.Run("tap btnBuyAmmo");
        // One tap takes bulletPrice dollars and adds bulletPack bullets; no dialog opens, so the
        // buy happens at once.
        Assert.Equal(dollar - cfg.bulletPrice, PlayerSave.Ins.dollar);
        Assert.Equal(reserve + cfg.bulletPack, Reserve(ZCGun.Glock).currentBullet);
        string screen = GameHost.Show();
        Assert.Contains("Ammo2: " + (reserve + cfg.bulletPack), screen);
        Assert.DoesNotContain("open dialog", screen);
        // Without the money, nothing is bought.
        PlayerSave.Ins.dollar = cfg.bulletPrice - 1;
        GameHost.Run("tap btnBuyAmmo");
        // At bulletPrice − 1 dollars, a second tap leaves the reserve as it was.
        Assert.Equal(reserve + cfg.bulletPack, Reserve(ZCGun.Glock).currentBullet);
    }

    [Fact]
    public void ChangeWeaponSwapsSlotsAndLauncherCoolsDown()
    {
        PlayerSave.Ins.GetListGunSave().Add(new GunSave(ZCGun.M4A1VIP, true, 0, 90, 2));
        ToMission();
        // The grenade launcher button is absent while the first gun is in hand and only appears
        // after the weapon change.
        Assert.Null(GameHost.Find("btnGrenadeLaunch"));
        GameHost.Run("tap btnChangeWeapon");
        GameHost.Wait(1.5f);
        Assert.Equal(ZCGun.M4A1VIP, Player().GetUsingGunName());
        Assert.Contains("Ammo1: 30/", GameHost.Show());
        GameHost.Run("tap btnGrenadeLaunch");
        // One launch, then an immediate second tap is refused; after 5 s an empty reply shows the
        // button takes taps again.
        Assert.Contains("not interactable", GameHost.Run("tap btnGrenadeLaunch"));
        GameHost.Wait(5);
        Assert.Equal("", GameHost.Run("tap btnGrenadeLaunch"));
    }

    [Fact]
    public void LauncherGrenadeLeftBehindByBackNeitherThrowsNorStopsTheNextFight()
    {
        PlayerSave.Ins.GetListGunSave()[0].equipped = false;
        PlayerSave.Ins.GetListGunSave().Add(new GunSave(ZCGun.M4A1VIP, true, 0, 90, 1));
        ToMission();
        GameHost.Run("tap btnGrenadeLaunch");
        GameHost.Run("tap btnBack");
        // Only standard error written during the 4 s after leaving is captured, so a launcher
        // grenade still in flight must log nothing called Error.
        Assert.DoesNotContain("Error", ErrorLog(() => GameHost.Wait(4)));
        ToMission();
        Assert.StartsWith("Scene: Suburb", GameHost.Show());
    }

    [Fact]
    public void PauseFreezesTheZombiesCancelResumesAndHomeLeaves()
    {
        ToMission();
        GameHost.Run("tap TapToStart");
        GameHost.Wait(1);
        GameHost.Run("tap btnPause");
        Transform zombie = Object.FindObjectsOfType<BaseZombie>().First().transform;
        Vector3 at = zombie.position;
        GameHost.Wait(1);
        // While paused the zombie moves less than 0.01; after Cancel it must cover more than 0.1
        // in one second.
        Assert.True((zombie.position - at).magnitude < 0.01f);
        GameHost.Run("tap btnCancel");
        GameHost.Wait(1);
        Assert.True((zombie.position - at).magnitude > 0.1f);
        GameHost.Run("tap btnPause");
        GameHost.Run("tap btnAccept");
        GameHost.Wait(1);
        Assert.StartsWith("Scene: Menu", GameHost.Show());
        // The map's start ran through: FirstTimePlay, pooled a second time, did not stop it.
        Assert.Null(GameHost.Find("btnInviteFriend"));
    }

    [Fact]
    public void MedkitHealsAndWithNoneLeftItsVideoGivesOne()
    {
        PlayerSave.Ins.medKitNum = 1;
        ToMission();
        // HP is set to 40 first, so the medkit has something to restore.
        Player().SetCurHP(40);
        GameHost.Run("tap btnMedkit");
        Assert.Equal(Player().GetMaxHP(), Player().GetCurHP());
        Assert.Equal(0, ReloadSave().medKitNum);
        GameHost.Run("tap btnMedkit");
        Assert.Contains("No medkit left", GameHost.Show());
        // With none left, the medkit tap opens a prompt; Yes grants one, which is read back from
        // the stored save.
        GameHost.Run("tap btnYes");
        GameHost.Wait(0.5f);
        Assert.Equal(1, ReloadSave().medKitNum);
    }
}
