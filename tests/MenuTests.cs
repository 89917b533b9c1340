using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class MenuTests : TestBase
{
    static PlayerSave Saved() => JsonUtility.FromJson<PlayerSave>(PlayerPrefs.GetString("PlayerSave", ""));

    // Writes the profile, then starts the game again on it.
    static void Restart(System.Action<PlayerSave> change)
    {
        change(PlayerSave.Ins);
        PlayerSave.Ins.Save();
        GameHost.Boot();
    }

    [Fact]
    public void StartShowsTheSavedMoneyAndRank()
    {
        Assert.DoesNotContain("Error", ErrorLog(() => Restart(p => { p.dollar = 12345; p.gold = 67; p.exp = 600; })));
        string screen = GameHost.Show();
        Assert.Contains("== WorldMapScene ==", screen);
        Assert.Contains("Top menu: cash 12,345, gold 67, Rank 2", screen);
        Assert.DoesNotContain("DialogFirstTimeCharge", screen);
        AudioSource music = SoundPlayer.Ins.GetComponents<AudioSource>()[1];
        Assert.True(music.isPlaying);
        Assert.EndsWith("MainTheme", music.clip.name);
    }

    [Fact]
    public void PastTheTutorialTheMapOffersFinishedAndNextMissionsAndPromotesTheFirstCharge()
    {
        Restart(p => p.listFinishedMissionsIdx.AddRange(new[] { 0, 1 }));
        string screen = GameHost.Show();
        Assert.Contains("P_Hospital/LevelChoose(Clone)/Level: 3", screen);
        Assert.DoesNotContain("P_Mall", screen);
        Assert.Contains("open dialog DialogFirstTimeCharge", screen);
        GameHost.Run("tap btnClose");
        GameHost.Run("tap btnSetting");
        GameHost.Run("tap btnAccept");
        GameHost.Wait(1);
        screen = GameHost.Show();
        Assert.Contains("== WorldMapScene ==", screen);
        Assert.DoesNotContain("DialogFirstTimeCharge", screen);

        GameHost.Run("tap btnQuickPlay");
        GameHost.Wait(1);
        GameHost.Run("tap btnFight");
        GameHost.Wait(2);
        Assert.StartsWith("Scene: Hospital", GameHost.Show());
    }

    [Fact]
    public void ContinuedStreakOpensDailyBonusThatPaysOnce()
    {
        int today = Utils.GetCurrentDayOfYear();
        Restart(p => { p.lastLoginDay = System.DateTime.Now.AddDays(-1).DayOfYear; p.loginStreak = 1; });
        Assert.Equal(2, Saved().loginStreak);
        Assert.Equal(today, Saved().lastLoginDay);
        string screen = GameHost.Show();
        Assert.Contains("open dialog DialogDailyBonus", screen);
        Assert.Contains("Day2/Today: Today", screen);
        long dollar = PlayerSave.Ins.dollar;
        GameHost.Run("tap btnClaim");
        Assert.Equal(dollar + 2000, Saved().dollar);
        Assert.DoesNotContain("DialogDailyBonus", GameHost.Show());

        GameHost.Wait(1);
        GameHost.Run("tap btnDailyLogin");
        Assert.Contains("not interactable", GameHost.Run("tap btnClaim"));
        Assert.Equal(dollar + 2000, Saved().dollar);
    }

    [Fact]
    public void StreakWrapsAfterTheLastDayAndRestartsAfterAGap()
    {
        int today = Utils.GetCurrentDayOfYear();
        Restart(p => { p.lastLoginDay = System.DateTime.Now.AddDays(-1).DayOfYear; p.loginStreak = 7; });
        Assert.Equal(1, Saved().loginStreak);
        Assert.Contains("Day1/Today: Today", GameHost.Show());

        Restart(p => { p.lastLoginDay = today - 3; p.loginStreak = 4; });
        Assert.Equal(1, Saved().loginStreak);
        Assert.DoesNotContain("DialogDailyBonus", GameHost.Show());

        // Last seen on a day of last year that falls after today's day of year.
        Restart(p => { p.lastLoginDay = today + 1; p.loginStreak = 4; });
        Assert.Equal(1, Saved().loginStreak);
    }

    [Fact]
    public void BackReturnsToThePreviousScreenAndExitsFromTheMap()
    {
        GameHost.Run("tap btnWeaponShop");
        GameHost.Wait(1);
        Assert.Contains("== WeaponShopScene ==", GameHost.Show());
        GameHost.Run("tap btnPlusGold");
        GameHost.Wait(1);
        Assert.Contains("== StoreScene ==", GameHost.Show());

        GameHost.Run("tap btnBack");
        GameHost.Wait(1);
        string screen = GameHost.Show();
        Assert.Contains("== WeaponShopScene ==", screen);
        Assert.DoesNotContain("== StoreScene ==", screen);
        GameHost.Run("tap btnBack");
        GameHost.Wait(1);
        Assert.Contains("== WorldMapScene ==", GameHost.Show());
        Assert.Contains("exit", GameHost.Run("tap btnBack"));
    }

    [Fact]
    public void SoundSwitchSavesAndMutes()
    {
        GameHost.Run("tap btnSetting");
        GameHost.Run("tap btnSound");
        Assert.Contains("btnSound/text: Off", GameHost.Show());
        Assert.False(Saved().soundOn);
        Assert.True(SoundPlayer.Ins.getIsMuteSound());
        GameHost.Run("tap btnCancel");
        Assert.DoesNotContain("DialogSetting", GameHost.Show());

        GameHost.Boot();
        Assert.True(SoundPlayer.Ins.getIsMuteSound());
        GameHost.Run("tap btnSetting");
        Assert.Contains("btnSound/text: Off", GameHost.Show());
        GameHost.Run("drag sliderSensitive 30");
        GameHost.Wait(6);
        Assert.Equal(0.8, Saved().sensitive, 3);
    }

    [Fact]
    public void InviteClaimPaysOnceAndMovesToTheNextGoal()
    {
        PlayerSave.Ins.invitedFriendsCount = 3;
        EventManager.fire(Constants.ZCEvent.ToInviteFriendScene.ToString());
        GameHost.Wait(1);
        Assert.Contains("Target2/FriendAmount: 3", GameHost.Show());
        long gold = PlayerSave.Ins.gold;
        GameHost.Run("tap btnClaim");
        Assert.Equal(gold + 20, PlayerSave.Ins.gold);
        Assert.Contains("txtRewardGold: 50", GameHost.Show());
        GameHost.Run("tap btnClaim");
        Assert.Contains("not interactable", GameHost.Run("tap btnClaim"));
        Assert.Equal(gold + 70, PlayerSave.Ins.gold);
        Assert.Equal(2, PlayerSave.Ins.claimedInviteFriendsCount);
        GameHost.Wait(6);
        Assert.Equal(gold + 70, Saved().gold);

        GameHost.Run("offline");
        GameHost.Run("tap btnInvite");
        Assert.Contains("open dialog DialogOK", GameHost.Show());
    }

    [Fact]
    public void GetDataLoadsTheMapsFromTheFileServer()
    {
        string folder = System.IO.Directory.CreateTempSubdirectory().FullName;
        byte[] json = System.Text.Encoding.UTF8.GetBytes("{\"maps\":[{\"mapName\":\"Hospital\",\"mapDesc\":\"Served\",\"reward\":{\"dollar\":7}}]}");
        System.IO.File.WriteAllBytes(System.IO.Path.Combine(folder, "YOUR_MAP_DATA_FILE_ID"), new byte[] { 0xEF, 0xBB, 0xBF }.Concat(json).ToArray());
        System.Environment.SetEnvironmentVariable("WWW_FOLDER", folder);
        try
        {
            GameHost.Run("tap btnSetting");
            GameHost.Run("tap btnGetData");
            GameHost.Run("tap btnCancel");
            GameHost.Wait(1);
            GameHost.Run("tap LevelChoose(Clone)");
            GameHost.Wait(1);
            string screen = GameHost.Show();
            Assert.Contains("MissionName: Hospital", screen);
            Assert.Contains("RewardDollar: 7\n", screen);
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("WWW_FOLDER", null);
            System.IO.Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void DesignerToolboxResetsTheDataAndPlaysATypedLevel()
    {
        PlayerSave.Ins.AddDollar(1000);
        PlayerSave.Ins.exp = 600;
        GameHost.Run("key R");
        Assert.Equal(6000, PlayerSave.Ins.dollar);
        GameHost.Run("tap btnResetData");
        Assert.Contains("Top menu: cash 5,000, gold 100, Rank 1", GameHost.Show());
        Assert.Equal(5000, Saved().dollar);
        GameHost.Run("type LevelNum 3");
        GameHost.Run("tap btnPlay");
        GameHost.Wait(1);
        Assert.Contains("MissionName: " + Configurator.Ins.GetMapData(3).mapName, GameHost.Show());
    }
}
