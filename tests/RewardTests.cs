/*
 * Checks what the player earns outside the fight: the result screen shown in the Menu after a won
 * mission, the chests that follow it, quest and achievement claims, the training video while
 * offline, and the result screen's video icon. BackFromWonMission fills MissionResultData.Ins by
 * hand and reloads the Menu, so no mission is played. Rewards are checked in the live PlayerSave
 * and, through Saved, in the copy parsed from PlayerPrefs. Wealth joins seven save fields into one
 * string, so one comparison shows whether anything changed.
 */
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RewardTests : TestBase
{
    static PlayerSave Saved() => JsonUtility.FromJson<PlayerSave>(PlayerPrefs.GetString("PlayerSave", ""));

    // The Menu as a won mission 2 leaves it: 12 kills, 4 head shots, no gold.
    static void BackFromWonMission()
    {
        MissionResultData r = MissionResultData.Ins;
        r.missionType = Constants.MissionType.ShootZombie;
        r.isWin = true;
        r.missionNum = 2;
        r.zombieKilled = 12;
        r.headShots = 4;
        r.rewardDollar = 300;
        r.rewardExp = 80;
        r.totalRewardDollar = 600;
        r.totalRewardExp = 80;
        SceneManager.LoadScene("Menu");
        GameHost.Wait(3);
    }

    static string Wealth()
    {
        PlayerSave p = PlayerSave.Ins;
        // Gold, dollars, grenades, medkits, both boost counts and the x2 dollar flag, joined by
        // commas; any change in one field changes the string.
        return string.Join(",", p.gold, p.dollar, p.grenadeNum, p.medKitNum, p.boostDmgNum, p.boostFRateNum, p.x2Dollar);
    }

    [Fact]
    public void WonMissionShowsItsTotalsAndOkLeadsToTheChests()
    {
        BackFromWonMission();
        string screen = GameHost.Show();
        Assert.Contains("MissionSuccess: Mission Success", screen);
        Assert.Contains("Mission: Mission    2", screen);
        Assert.Contains("ZombieKilled: 12", screen);
        Assert.Contains("HeadShots: 4", screen);
        Assert.Contains("MissionDollar: 300", screen);
        Assert.Contains("TotalDollar/Price: 600", screen);
        Assert.Contains("TotalExp/Price: 80", screen);
        // The result data sets no gold, so the gold rows must not appear.
        Assert.DoesNotContain("MissionGold", screen);
        Assert.DoesNotContain("TotalGold", screen);
        GameHost.Run("tap btnOK");
        screen = GameHost.Show();
        Assert.DoesNotContain("MissionResultScene", screen);
        Assert.Contains("== OpenChestScene ==", screen);
    }

    [Fact]
    public void ThreeChestsPayAndAFourthWaitsForTheVideo()
    {
        BackFromWonMission();
        GameHost.Run("tap btnOK");
        GameHost.Wait(1);
        int chests = Configurator.Ins.GetListChestItemConfig().Count;
        // One chest object for each chest item in the config.
        Assert.Equal(chests, GameHost.Find("ChestContainer").transform.childCount);
        for (int i = 0; i < 3; i++)
        {
            string before = Wealth();
            GameHost.Run("tap Chest(Clone)");
            Assert.NotEqual(before, Wealth());
        }
        // Each field of the stored save must match the live one after three chests, so every
        // chest's gain was saved.
        Assert.Equal(Wealth(), string.Join(",", Saved().gold, Saved().dollar, Saved().grenadeNum, Saved().medKitNum,
            Saved().boostDmgNum, Saved().boostFRateNum, Saved().x2Dollar));
        Assert.Contains("Open 3 more chests?", GameHost.Show());
        string held = Wealth();
        GameHost.Run("tap Chest(Clone)");
        // The fourth chest tap is held back by the "Open 3 more chests?" prompt and changes
        // nothing.
        Assert.Equal(held, Wealth());

        GameHost.Run("tap btnOpenGold");
        GameHost.Wait(0.5f);
        Assert.DoesNotContain("Open 3 more chests?", GameHost.Show());
        GameHost.Run("tap Chest(Clone)");
        Assert.NotEqual(held, Wealth());
    }

    [Fact]
    public void FinishedQuestIsClaimedOnceAndItsRedDotGoes()
    {
        QuestModel q = MissionHandler.Ins.GetPlayerQuest().Find(m => m.questType == Constants.QuestType.WinMission);
        // Setting the count to the required count marks the WinMission quest finished, which is
        // what shows the red dot in the Menu.
        q.currentCount = q.countRequire;
        SceneManager.LoadScene("Menu");
        GameHost.Wait(2);
        Assert.NotNull(GameHost.Find("btnQuest/ExclamationMark"));
        long gold = PlayerSave.Ins.gold;
        GameHost.Run("tap btnQuest");
        GameHost.Wait(1);
        GameHost.Run("tap WinMission/btnClaim");
        Assert.Equal(gold + q.rewardGold, Saved().gold);
        // Once claimed, the claim button is no longer active, so a second tap changes no gold.
        Assert.Contains("no active object", GameHost.Run("tap WinMission/btnClaim"));
        Assert.Equal(gold + q.rewardGold, PlayerSave.Ins.gold);
        GameHost.Run("tap btnBack");
        GameHost.Wait(1);
        Assert.NotNull(GameHost.Find("btnQuest"));
        Assert.Null(GameHost.Find("btnQuest/ExclamationMark"));
    }

    [Fact]
    public void ReachedAchievementLevelIsClaimedOnce()
    {
        // Progress 6 passes the first level's goal of 5, so the first level shows as 5/5 and can
        // be claimed; after the 20 gold claim the next level's 6/20 shows.
        PlayerSave.Ins.listArchievement.Add(new PlayerSave.ArchievementSave { type = Constants.ArchievementType.WinMission, process = 6 });
        long gold = PlayerSave.Ins.gold;
        GameHost.Run("tap btnArchievement");
        GameHost.Wait(1);
        Assert.Contains("WinMission/Progress: 5/5", GameHost.Show());
        GameHost.Run("tap WinMission/btnClaim");
        Assert.Equal(gold + 20, Saved().gold);
        Assert.Contains("WinMission/Progress: 6/20", GameHost.Show());
        Assert.Null(GameHost.Find("WinMission/btnClaim"));
    }

    [Fact]
    public void TapjoyVideoOfflineShowsTheNoConnectionDialog()
    {
        long end = Utils.GetSecondSineEpoch() + 3000;
        // Three training milestones, each ending 3000 s from now, are added before the training
        // screen opens.
        PlayerSave.Ins.listTrainingMileStone.AddRange(new long[] { end, end, end });
        GameHost.Run("tap btnTraining");
        GameHost.Run("offline");
        GameHost.Run("tap btnWatchVideo");
        GameHost.Wait(0.5f);
        string screen = GameHost.Show();
        Assert.DoesNotContain("DialogTrainingCountDown", screen);
        // With the host offline, the video button must lead to a message about the internet and
        // not to the countdown dialog.
        Assert.Contains("internet", screen.ToLower());
    }

    [Fact]
    public void ResultVideoIconDoublesTheRewardOnce()
    {
        BackFromWonMission();
        long dollar = PlayerSave.Ins.dollar;
        // The icon's place: 90 % across and at the top of the 1280 x 720 screen.
        GameHost.Run("touch 1152 672");
        GameHost.Wait(0.5f);
        Assert.Equal(dollar + 600, Saved().dollar);
        GameHost.Run("touch 1152 672");
        GameHost.Wait(0.5f);
        // The first touch adds the doubled total of 600 and stores it; a second touch adds
        // nothing.
        Assert.Equal(dollar + 600, PlayerSave.Ins.dollar);
    }
}
