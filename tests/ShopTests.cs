/*
 * Walks the weapon shop, the inventory before a fight and the mission info screen by tapping named
 * objects and reading the screen dump. Tap bundles one tap, an optional wait and a fresh dump, so
 * most steps are one call whose result is searched for labels. Buying, upgrading, equipping and
 * boosts are each checked on both sides of their limit: one dollar or gold short, exactly enough,
 * or at the last level. Saved reads the stored save, so money and gun states are checked as
 * written to PlayerPrefs.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZCGun = Constants.ZCGun;

public class ShopTests : TestBase
{
    static PlayerSave Saved() => JsonUtility.FromJson<PlayerSave>(PlayerPrefs.GetString("PlayerSave", ""));

    static string Tap(string path, float wait = 0)
    {
        GameHost.Run("tap " + path);
        GameHost.Wait(wait);
        return GameHost.Show();
    }

    static void OpenShop(string row)
    {
        Tap("btnWeaponShop", 1);
        Tap(row);
    }

    static void OpenInventory()
    {
        // Quick play from the Menu must land on the inventory screen; the helper fails the test if
        // it does not.
        Assert.Contains("== InventoryScene ==", Tap("btnQuickPlay", 1));
    }

    [Fact]
    public void GunBoughtWithEnoughDollarsAndRefusedWithTooFew()
    {
        PlayerSave.Ins.exp = 500; // rank 2, the M4A1's
        // One dollar under the 15,000 price, so the first tap is refused and no GunSave is made.
        PlayerSave.Ins.dollar = 14999;
        OpenShop("GunInShop1");
        Assert.Contains("btnEquip/Label: Buy", GameHost.Show());
        Assert.Contains("btnEquip/Price: 15,000", GameHost.Show());
        string screen = Tap("btnEquip");
        Assert.Contains("Not enough dollars", screen);
        Assert.Null(PlayerSave.Ins.GetGunSave(ZCGun.M4A1));
        Assert.Equal(14999, PlayerSave.Ins.dollar);

        PlayerSave.Ins.dollar = 15000;
        screen = Tap("btnEquip", 1);
        // Exactly 15,000 leaves 0 dollars; the new gun is owned but not equipped and comes with 30
        // bullets.
        Assert.Equal(0, Saved().dollar);
        GunSave save = Saved().listGunSave.Find(g => g.gunName == ZCGun.M4A1);
        Assert.False(save.equipped);
        Assert.Equal(30, save.currentBullet);
        Assert.Contains("GunInShop1/Owned: owned", screen);
        Assert.Contains("btnEquip/Label: Equip", screen);
        Assert.Contains("Top menu: cash 0", screen);
    }

    [Fact]
    public void UpgradeRaisesTheStarTakesThePriceAndStopsAtTheLast()
    {
        OpenShop("GunInShop0");
        Slider damage = GameHost.Find("GunTech/Damage").GetComponent<Slider>();
        float before = damage.value;
        string screen = Tap("btnUpgrade");
        Assert.Equal(1, Saved().GetGunSave(ZCGun.Glock).currentStarIdx);
        // The first upgrade moves the Glock to star index 1 and leaves 4000 dollars in the stored
        // save; the next upgrade price shows 2,000.
        Assert.Equal(4000, Saved().dollar);
        Assert.Contains("StarNum: x 2", screen);
        Assert.Contains("btnUpgrade/Price: 2,000", screen);
        Assert.True(damage.value > before);

        PlayerSave.Ins.dollar = 10000;
        Tap("btnUpgrade");
        Tap("btnUpgrade");
        // With 10000 dollars, three more upgrades reach star index 4 and spend all of it, and the
        // button then reads Max.
        screen = Tap("btnUpgrade");
        Assert.Equal(4, PlayerSave.Ins.GetGunSave(ZCGun.Glock).currentStarIdx);
        Assert.Equal(0, PlayerSave.Ins.dollar);
        Assert.Contains("btnUpgrade/Label: Max", screen);
        PlayerSave.Ins.dollar = 10000;
        Tap("btnUpgrade");
        Assert.Equal(4, PlayerSave.Ins.GetGunSave(ZCGun.Glock).currentStarIdx);
        // At Max a further tap takes no dollars and raises no star.
        Assert.Equal(10000, PlayerSave.Ins.dollar);
    }

    [Fact]
    public void EquippingIntoSlotTwoReplacesTheGunThere()
    {
        // Both guns are owned but unequipped, so Equip opens the slot picker with slot 2 empty.
        PlayerSave.Ins.listGunSave.Add(new GunSave(ZCGun.M4A1, false, 0, 30, 0));
        PlayerSave.Ins.listGunSave.Add(new GunSave(ZCGun.KSG, false, 0, 8, 0));
        OpenShop("GunInShop1");
        string screen = Tap("btnEquip");
        Assert.Contains("btnSlot1/Gun: Glock", screen);
        Assert.Contains("btnSlot2/Gun: Empty", screen);
        screen = Tap("btnSlot2", 0.5f);
        Assert.Equal(ZCGun.M4A1, Saved().GetGunAtSlot(2));
        Assert.Equal(ZCGun.Glock, Saved().GetGunAtSlot(1));
        Assert.DoesNotContain("open dialog", screen);
        Assert.Contains("GunName: M4A1\n", screen);
        Assert.Contains("GunInShop1/Equipped: equipped", screen);

        Tap("GunInShop2");
        Tap("btnEquip");
        screen = Tap("btnSlot2", 0.5f);
        Assert.Equal(ZCGun.KSG, Saved().GetGunAtSlot(2));
        // Putting the KSG into slot 2 unequips the M4A1 there, which stays owned.
        Assert.False(Saved().GetGunSave(ZCGun.M4A1).equipped);
        Assert.Contains("GunInShop1/Owned: owned", screen);
    }

    [Fact]
    public void ThirdVideoGrantsThe750Gun()
    {
        OpenShop("GunInShop1");
        // The M4A1 is locked behind rank 2, so the upgrade button counts videos instead of
        // charging dollars.
        Assert.Contains("btnEquip/Price: Rank 2", GameHost.Show());
        Tap("btnUpgrade", 0.2f);
        string screen = Tap("btnUpgrade", 0.2f);
        Assert.Contains("btnUpgrade/Price: 2/3", screen);
        Assert.Null(PlayerSave.Ins.GetGunSave(ZCGun.M4A1));
        // After two of the three videos no gun is granted and the gold stays at 100.
        Assert.Equal(100, PlayerSave.Ins.gold);
        screen = Tap("btnUpgrade", 0.2f);
        Assert.NotNull(Saved().GetGunSave(ZCGun.M4A1));
        Assert.Contains("btnEquip/Label: Equip", screen);
    }

    [Fact]
    public void MissionSlotOpensInfoThenAcceptOpensInventory()
    {
        string map = Configurator.Ins.GetMapData(1).mapName;
        string screen = Tap("P_" + map + "/LevelChoose(Clone)", 1);
        Assert.Contains("MissionInfoScene/MissionName: " + map, screen);
        Assert.DoesNotContain("WorldMapScene", screen);
        screen = Tap("btnAccept", 1);
        Assert.Contains("InventoryScene/Slot1/Name: Glock", screen);
        Assert.DoesNotContain("MissionInfoScene", screen);
    }

    [Fact]
    public void BoostNotOwnedShowsPlusInsteadOfBeingSelected()
    {
        PlayerSave.Ins.x2Dollar = true;
        PlayerSave.Ins.boostDmgNum = 2;
        OpenInventory();
        // NoReload is not owned, so tapping it shows a plus button and not the selected mark.
        string screen = Tap("NoReload");
        Assert.Contains("NoReload/btnPlus/Label: +", screen);
        Assert.DoesNotContain("NoReload/Selected", screen);
        screen = Tap("X2Dollar");
        Assert.Contains("X2Dollar/Selected/Mark", screen);
        Assert.DoesNotContain("X2Dollar/btnPlus", screen);
        Assert.DoesNotContain("NoReload/btnPlus", screen);
        Tap("Damage");
        Tap("btnFight", 2);
        Assert.Equal(2f, Boosts.Ins.GetBoostDollar());
        Assert.False(Boosts.Ins.isNoReload);
        // Fighting with Damage selected spends one of the two boosts; x2 Dollar sets the dollar
        // factor to 2.
        Assert.Equal(1, PlayerSave.Ins.boostDmgNum);
    }

    [Fact]
    public void ArmourUpgradeNeedsEnoughGold()
    {
        OpenInventory();
        string screen = Tap("ArmorContainer/btnUpgrade");
        Assert.Contains("Not enough gold", screen);
        // With 100 gold the armour upgrade is refused and the level stays 1.
        Assert.Equal(1, PlayerSave.Ins.armorLevelNum);
        Assert.Equal(100, PlayerSave.Ins.gold);

        PlayerSave.Ins.gold = 300;
        screen = Tap("ArmorContainer/btnUpgrade");
        Assert.Equal(2, Saved().armorLevelNum);
        Assert.Equal(150, Saved().armorRemainHP);
        // At 300 gold the upgrade leaves 100, so it cost 200; level 2 gives 150 armour, and the
        // next price shows 400.
        Assert.Equal(100, Saved().gold);
        Assert.Contains("ArmorContainer/Level: Level 2", screen);
        Assert.Contains("btnUpgrade/Price: 400", screen);
    }

    [Fact]
    public void AmmoVideoAddsAPackAndTheVideoIconGivesTenThousandDollars()
    {
        GunConfigurator glock = Configurator.Ins.GetGunConfig(ZCGun.Glock);
        OpenShop("GunInShop0");
        Assert.Contains("video 27", GameHost.Run("tap btnBuyAmmo"));
        // The video adds one bulletPack, so the stored reserve ends at maxBullet plus bulletPack.
        Assert.Equal(glock.maxBullet + glock.bulletPack, Saved().GetGunSave(ZCGun.Glock).currentBullet);
        Assert.Contains("GunAmmo: 12/" + (glock.maxBullet + glock.bulletPack), GameHost.Show());
        long dollar = PlayerSave.Ins.dollar;
        // The p28 icon sits at 70 % across and 75 % up.
        Assert.Contains("Get 10000 cush", GameHost.Run("touch 896 540"));
        Assert.Equal(dollar + 10000, Saved().dollar);
    }
}
