/*
 * Plays the main zombie mission through GameHost commands. StartMission walks from the menu into
 * the first wave, Shoot taps fire once, and Progress sums achievement progress of one type. One
 * test lets the player die, then checks the locked HUD, the failed-mission dollar payout, the
 * unchanged gold and the rank-up dialog back on the map. Another aims at a zombie's body and then
 * its head, checking head-shot counting and damage.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using ArchievementType = Constants.ArchievementType;

public class ZombieTests : TestBase
{
    // Menu -> quick play -> Fight -> tap to start: the first wave walks in.
    static void StartMission()
    {
        GameHost.Run("tap btnQuickPlay");
        GameHost.Wait(1);
        GameHost.Run("tap btnFight");
        GameHost.Wait(2);
        GameHost.Run("tap TapToStart");
    }

    /// <summary>
    /// Sums process over every entry of the given type; 0 when there is none.
    /// </summary>
    static int Progress(ArchievementType type) =>
        PlayerSave.Ins.listArchievement.Where(a => a.type == type).Sum(a => a.process);

    [Fact]
    public void MissionLostToZombieHitsLocksTheHudPaysTheFailedRewardAndShowsTheRankUpOnTheMap()
    {
        // Ten exp below the first rank threshold, so the exp from this mission is expected to
        // raise the player to rank 2.
        PlayerSave.Ins.exp = Configurator.Ins.RANK_EXP[0] - 10;
        long dollar = PlayerSave.Ins.dollar;
        long gold = PlayerSave.Ins.gold;
        StartMission();
        Player player = GameObject.Find("PlayerContainer").GetComponent<Player>();
        // Idles for up to 120 seconds with no input, so the zombies kill the player.
        for (int i = 0; i < 120 && player.IsAlive(); i++)
        {
            GameHost.Wait(1);
        }
        Assert.False(player.IsAlive());
        Assert.Contains("Mission Failed", GameHost.Show());
        int medkits = PlayerSave.Ins.medKitNum;
        // A tap on the covered medkit must not use one up.
        Assert.Contains("btnMedkit is covered by LockHUD", GameHost.Run("tap btnMedkit"));
        Assert.Equal(medkits, PlayerSave.Ins.medKitNum);
        MapDataParser.Map map = Configurator.Ins.GetMapData(MissionResultData.Ins.missionNum);
        // The failed payout is the map's dollar reward times the failed multiplier, truncated: 100
        // with 0.35 gives 35.
        int failedDollar = (int)(map.reward.dollar * Configurator.Ins.GetFailedMissionRewardDollarMul());
        Assert.Equal(dollar + failedDollar, PlayerSave.Ins.dollar);
        Assert.Equal(gold, PlayerSave.Ins.gold);
        Assert.False(MissionResultData.Ins.isWin);
        Assert.Equal(0, MissionResultData.Ins.zombieKilled);
        // Waits for the automatic return to the Menu.
        GameHost.Wait(6.5f);
        string screen = GameHost.Show();
        Assert.Contains("Scene: Menu", screen);
        Assert.Contains("Mission Failed", screen);
        GameHost.Run("tap btnOK");
        GameHost.Wait(1);
        Assert.Contains("DialogOK(Clone)/Desc: Congratulation you have reached rank 2", GameHost.Show());
    }

    static void Shoot()
    {
        GameHost.Run("hold btnFire");
        GameHost.Run("release btnFire");
    }

    [Fact]
    public void HeadShotIsCounted()
    {
        StartMission();
        GameHost.Wait(3);
        // Targets the zombie nearest the world origin.
        BaseZombie zombie = Object.FindObjectsOfType<BaseZombie>().OrderBy(z => z.transform.position.sqrMagnitude).First();
        float hp = zombie.GetCurrentHP();
        GameObject.Find("PlayerContainer").transform.LookAt(zombie.transform.Find("Body").position);
        Shoot();
        GameHost.Wait(1);
        float afterBody = zombie.GetCurrentHP();
        Assert.True(afterBody < hp);
        Assert.Equal(0, Progress(ArchievementType.HeadShot));

        GameObject.Find("PlayerContainer").transform.LookAt(zombie.transform.Find("Head").position);
        Shoot();
        GameHost.Wait(1);
        Assert.Equal(1, Progress(ArchievementType.HeadShot));
        // A head takes twice the body's damage.
        Assert.Equal(2 * (hp - afterBody), afterBody - zombie.GetCurrentHP(), 3);
        Assert.NotNull(GameObject.Find("HeadShot(Clone)"));
    }
}
