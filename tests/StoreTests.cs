/*
 * Buys from the world map store's tabs by tapping rows and confirming, then checks gold, dollars
 * and counts in the live and stored save. Buy expects the DialogConfirmBuy dialog, accepts it and
 * returns the screen after a second, so a refusal shows in the screen it returns. Gold and cash
 * packs go through obey.quiet.PayApi, and only the test that sets AnswerPaid sees them credited.
 */
using Host;
using UnityEngine;
using Xunit;

public class StoreTests : TestBase
{
    static PlayerSave Saved() => JsonUtility.FromJson<PlayerSave>(PlayerPrefs.GetString("PlayerSave", ""));

    // The world map's store button, then a tab.
    static void OpenStore(string tab)
    {
        GameHost.Run("tap btnStore");
        GameHost.Wait(1);
        GameHost.Run("tap " + tab);
    }

    static string Buy(string row)
    {
        GameHost.Run("tap " + row);
        // Every row must first ask for confirmation; a purchase only goes ahead on btnYes.
        Assert.Contains("open dialog DialogConfirmBuy", GameHost.Show());
        GameHost.Run("tap btnYes");
        GameHost.Wait(1);
        return GameHost.Show();
    }

    [Fact]
    public void BoostAndItemBoughtWithEnoughGoldAndRefusedWithTooLittle()
    {
        PlayerSave.Ins.gold = 100;
        int grenades = PlayerSave.Ins.grenadeNum;
        int dmg = PlayerSave.Ins.boostDmgNum;
        OpenStore("tabItem");
        Assert.Contains("StoreScene/Item/ItemContainer/Item1/Price: 80", GameHost.Show());
        Buy("Item0");
        // From 100 gold, Item0 costs 30 and adds 3 grenades.
        Assert.Equal(70, PlayerSave.Ins.gold);
        Assert.Equal(grenades + 3, Saved().grenadeNum);
        Assert.Contains("GrenadeAmount: x " + (grenades + 3), GameHost.Show());

        GameHost.Run("tap tabBoost");
        string screen = GameHost.Show();
        Assert.DoesNotContain("ItemContainer", screen);
        Assert.Contains("Boost4/Name: x2 Damage", screen);
        Buy("Boost4/btnBuy");
        // Boost4 costs 50, taking the gold from 70 to 20 and adding 5 damage boosts.
        Assert.Equal(20, Saved().gold);
        Assert.Equal(dmg + 5, Saved().boostDmgNum);
        Assert.Contains("FireRate/Amount: x 0", GameHost.Show());

        screen = Buy("Boost4/btnBuy");
        Assert.Equal(20, PlayerSave.Ins.gold);
        Assert.Equal(dmg + 5, PlayerSave.Ins.boostDmgNum);
        // At 20 gold a second Boost4 is refused with a yes/no dialog, and nothing is spent or
        // added.
        Assert.Contains("open dialog DialogYesNo", screen);

        GameHost.Run("tap btnNo");
        GameHost.Wait(1);
        GameHost.Run("tap tabItem");
        // Item1 is priced 80, so at 20 gold it is refused the same way.
        Assert.Contains("open dialog DialogYesNo", Buy("Item1"));
        Assert.Equal(20, PlayerSave.Ins.gold);
        Assert.Equal(grenades + 3, PlayerSave.Ins.grenadeNum);
    }

    [Fact]
    public void OwnedOneOffBoostIsRefused()
    {
        PlayerSave.Ins.gold = 1000;
        PlayerSave.Ins.infiniteBullet = true;
        OpenStore("tabBoost");
        // With infiniteBullet already set, Boost0 is refused and the 1000 gold stays.
        string screen = Buy("Boost0/btnBuy");
        Assert.Contains("You already own this item", screen);
        Assert.Equal(1000, PlayerSave.Ins.gold);
    }

    [Fact]
    public void UnpaidPackCreditsNothing()
    {
        long gold = PlayerSave.Ins.gold;
        OpenStore("tabGold");
        Assert.Contains("GoldContainer/0/Price: US$1.99", GameHost.Show());
        GameHost.Run("tap GoldContainer/0");
        GameHost.Wait(1);
        Assert.Equal(gold, PlayerSave.Ins.gold);
        // Without AnswerPaid the pack gives no gold, no first-charge flag and no VIP gun.
        Assert.False(PlayerSave.Ins.chargedFirstTime);
        Assert.Null(PlayerSave.Ins.GetGunSave(Constants.ZCGun.M4A1VIP));
    }

    [Fact]
    public void PaidPackCreditsItAndGivesTheVipGunOnTheFirstChargeOnly()
    {
        long gold = PlayerSave.Ins.gold;
        long dollar = PlayerSave.Ins.dollar;
        // Set before the store opens, so the gold pack at index 1 is credited with 220 gold.
        obey.quiet.PayApi.AnswerPaid = true;
        OpenStore("tabGold");
        GameHost.Run("tap GoldContainer/1");
        GameHost.Wait(1);
        Assert.Equal(gold + 220, Saved().gold);
        Assert.NotNull(PlayerSave.Ins.GetGunSave(Constants.ZCGun.M4A1VIP));
        Assert.Contains("VIP weapon", GameHost.Show());
        GameHost.Run("tap btnOK");
        GameHost.Wait(1);
        // The charge counts for the Charge quest and achievement.
        Assert.Equal(1, MissionHandler.Ins.GetPlayerQuest().Find(q => q.questType == Constants.QuestType.Charge).currentCount);
        Assert.Equal(1, PlayerSave.Ins.listArchievement.Find(a => a.type == Constants.ArchievementType.Charge).process);

        GameHost.Run("tap tabCash");
        GameHost.Run("tap CashContainer/0");
        GameHost.Wait(1);
        Assert.Equal(dollar + 10000, Saved().dollar);
        // A second paid pack, here cash, adds 10000 dollars but no second VIP gun and no VIP
        // dialog.
        Assert.Single(PlayerSave.Ins.GetListGunSave().FindAll(g => g.gunName == Constants.ZCGun.M4A1VIP));
        Assert.DoesNotContain("VIP weapon", GameHost.Show());
    }

    [Fact]
    public void StoreVideoIconGivesFiftyGold()
    {
        long gold = PlayerSave.Ins.gold;
        OpenStore("tabBoost");
        // The p25 icon sits at 75 % across, on the bottom edge.
        string output = GameHost.Run("touch 960 48");
        GameHost.Wait(0.5f);
        Assert.Contains("video 25", output);
        Assert.Contains("[toast] Congratulation! Get 50 gold", output);
        Assert.Equal(gold + 50, Saved().gold);
    }
}
