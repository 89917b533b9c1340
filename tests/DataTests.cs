using System.Collections.Generic;
using Host;
using Xunit;

public class DataTests : TestBase
{
    [Fact]
    public void SaveIsReadBackByTheNextStart()
    {
        PlayerSave save = PlayerSave.Ins;
        Assert.Equal(Constants.ZCGun.Glock, save.GetGunAtSlot(1));
        Assert.Equal(Constants.ZCGun.None, save.GetGunAtSlot(2));
        Assert.True(save.GetGunSave(Constants.ZCGun.Glock).currentBullet > 0);
        Assert.True(save.soundOn && save.musicOn);
        save.AddDollar(12345);
        save.SubGold(40);
        save.GetListGunSave().Add(new GunSave(Constants.ZCGun.KSG, true, 2, 30, 2));
        save.listTrainingMileStone.Add(long.MaxValue);
        save.musicOn = false;
        long dollar = save.dollar, gold = save.gold;
        save.Save();

        GameHost.Boot();
        PlayerSave loaded = PlayerSave.Ins;
        Assert.NotSame(save, loaded);
        Assert.Equal(dollar, loaded.dollar);
        Assert.Equal(gold, loaded.gold);
        Assert.Equal(Constants.ZCGun.KSG, loaded.GetGunAtSlot(2));
        Assert.Equal(2, loaded.GetGunSave(Constants.ZCGun.KSG).currentStarIdx);
        Assert.Equal(new List<long> { long.MaxValue }, loaded.listTrainingMileStone);
        Assert.False(loaded.musicOn);
        Assert.Contains("cash " + Utils.ToCommaSeperate(dollar), GameHost.Show());
    }

    [Fact]
    public void GunPropertiesFollowTheStarAndTheBoosts()
    {
        GunConfigurator glock = Configurator.Ins.GetGunConfig(Constants.ZCGun.Glock);
        GunTechnicalProperties b = glock.baseGunProperties;
        float dmg = b.dmg, fRate = b.fRate;
        GunTechnicalProperties star2 = glock.GetGunConfig(2);
        Assert.Equal(dmg * glock.GetUpgrade(1).mul.dmg, star2.dmg);
        Assert.Equal(b.reloadTime * glock.GetUpgrade(1).mul.reloadTime, star2.reloadTime);
        Assert.Equal(glock.GetGunConfig(glock.GetMaxStarNum()).dmg, glock.GetMaxUpgrade().dmg);

        Boosts.Ins.SetBoostDmg(true);
        Boosts.Ins.SetBoostFireRate(true);
        GunTechnicalProperties p = Controller.Ins.CreatePlayerGunProperties(glock);
        Assert.Equal(dmg * Configurator.Ins.BOOST_DMG_MUL, p.dmg);
        Assert.Equal(fRate * Configurator.Ins.BOOST_FIRE_RATE_MUL, p.fRate);
        Assert.Equal(dmg, glock.baseGunProperties.dmg);

        PlayerSave.Ins.GetGunSave(Constants.ZCGun.Glock).currentStarIdx = 2;
        Boosts.Ins.SetBoostDmg(false);
        Assert.Equal(star2.dmg, Controller.Ins.CreatePlayerGunProperties(glock).dmg);
    }

    [Fact]
    public void MissionRewardDoublesOnlyTheChosenBoosts()
    {
        MapDataParser.Map map = Configurator.Ins.GetMapData(1);
        long dollar = PlayerSave.Ins.dollar, gold = PlayerSave.Ins.gold;
        Boosts.Ins.SetBoostDollar(true);
        Boosts.Ins.SetBoostExp(false);
        EventManager.fire(Constants.ZCEvent.OnQuickPlay.ToString(), 1);
        EventManager.fire(Constants.ZCEvent.OnMissionSuccess.ToString());
        Assert.Equal(dollar + 2 * map.reward.dollar, PlayerSave.Ins.dollar);
        Assert.Equal(gold + map.reward.gold, PlayerSave.Ins.gold);
        Assert.Equal(map.reward.exp, MissionResultData.Ins.totalRewardExp);
        Assert.Equal(new List<int> { 0 }, PlayerSave.Ins.listFinishedMissionsIdx);
    }

    [Fact]
    public void ClaimedDailyQuestOpensAgainNextDay()
    {
        QuestModel q = MissionHandler.Ins.GetPlayerQuest().Find(m => m.isDaily);
        q.currentCount = q.countRequire;
        q.claimed = true;
        q.receiveDay = Utils.GetCurrentDayOfYear() - 1;
        MissionHandler.Ins.GetPlayerQuest();
        Assert.False(q.claimed);
        Assert.Equal(0, q.currentCount);
    }
}
