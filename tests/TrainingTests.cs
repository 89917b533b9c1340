/*
 * Drives the Training scene through GameHost commands and checks its rules. One test fires at two
 * soldier dummies and then at civilians until the scene leaves Training, and checks that the dummy
 * reward is paid and is still there after a reboot. Another shows that a fourth start within the
 * interval opens a countdown dialog instead. A third shows that the countdown's video path starts
 * Training, and a fourth that a dummy shot while sinking is not counted. State is read from
 * GameHost.Show text and from the PlayerSave and MissionResultData singletons.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class TrainingTests : TestBase
{
    [Fact]
    public void CiviliansShotEndTheSessionAndTheDummiesShotArePaid()
    {
        // Balance before the session; the reward is checked against it after the result and again
        // after a reboot.
        long dollar = PlayerSave.Ins.dollar;
        GameHost.Run("tap btnTraining");
        GameHost.Wait(1);
        string hud = GameHost.Show();
        Assert.Contains("Scene: Training", hud);
        Assert.Contains("List/Life2: on", hud);
        // Training must not show health, medkit or grenade controls.
        Assert.False(GameObject.Find("HPAndArmor") != null || GameObject.Find("btnMedkit") != null || GameObject.Find("btnGrenade") != null);
        // Shoots two soldiers, then only civilians, whenever one stands in front of the gun (the nub at x 0).
        HashSet<Bia> soldiersHit = new HashSet<Bia>();
        // Each pass samples every dummy and holds fire only while a wanted target stands at the
        // gun. The 6000 cap ends the loop if the scene never leaves Training.
        for (int i = 0; i < 6000 && GameHost.Show().StartsWith("Scene: Training"); i++)
        {
            Bia[] bias = Object.FindObjectsOfType<Bia>();
            soldiersHit.UnionWith(bias.Where(b => b.IsHitted() && !b.IsCivilian()));
            // The equality switches targets: with 0 or 1 soldiers hit, IsCivilian must be false;
            // once 2 are hit, it must be true.
            bool target = bias.Any(b => b.transform.position.x == 0 && b.transform.position.y > -0.5f && !b.IsHitted()
                && b.IsCivilian() == soldiersHit.Count >= 2);
            GameHost.Run(target ? "hold btnFire" : "release btnFire");
        }
        // Only the two soldiers are expected here, so the civilian hits add nothing to this count.
        int shot = MissionResultData.Ins.dummyShoted;
        Assert.Equal(2, shot);
        int reward = Configurator.Ins.GetRewardDollarForShotDummy(shot);
        Assert.Equal(dollar + reward, PlayerSave.Ins.dollar);
        GameHost.Wait(1);
        string screen = GameHost.Show();
        Assert.Contains("Mission Training", screen);
        Assert.Contains(": " + reward, screen);
        Assert.Single(PlayerSave.Ins.listArchievement, a => a.type == Constants.ArchievementType.PlayTraining);

        // Checked again after GameHost.Boot, so the paid reward must outlast it.
        GameHost.Boot();
        Assert.Equal(dollar + reward, PlayerSave.Ins.dollar);
    }

    [Fact]
    public void FourthTrainingWithinTheIntervalOpensTheCountDown()
    {
        // Three starts within the interval are allowed, each one left through btnBack.
        for (int i = 0; i < 3; i++)
        {
            GameHost.Run("tap btnTraining");
            GameHost.Wait(1);
            Assert.Contains("Scene: Training", GameHost.Show());
            GameHost.Run("tap btnBack");
            GameHost.Wait(1);
        }
        GameHost.Run("tap btnTraining");
        GameHost.Wait(1.5f);
        string screen = GameHost.Show();
        Assert.Contains("Scene: Menu", screen);
        Assert.Contains("TrainingCount: 0", screen);
        Assert.Contains("open dialog DialogTrainingCountDown", screen);
        // The countdown begins at 60 : 00 and may have ticked a few seconds by the read, so 59 :
        // 50 to 59 : 59 are accepted too.
        Assert.Matches(@"CountDownTime: (60 : 00|59 : 5\d)", screen);
    }

    [Fact]
    public void CountDownVideoLeadsToTrainingOnTheFirstTapAfterAStart()
    {
        // Three milestones 3000 seconds ahead fill the allowance, so each tap on btnTraining opens
        // the countdown dialog.
        long end = Utils.GetSecondSineEpoch() + 3000;
        PlayerSave.Ins.listTrainingMileStone.AddRange(new long[] { end, end, end });
        // Opened and closed twice first: the video still starts Training once.
        for (int i = 0; i < 2; i++)
        {
            GameHost.Run("tap btnTraining");
            GameHost.Run("tap btnOK");
            GameHost.Wait(1);
        }
        GameHost.Run("tap btnTraining");
        GameHost.Run("tap btnWatchVideo");
        GameHost.Wait(1.5f);
        Assert.Contains("Scene: Training", GameHost.Show());
        // A process of 1 means Training was counted once, even though the dialog was opened three
        // times.
        Assert.Equal(1, PlayerSave.Ins.listArchievement.Single(a => a.type == Constants.ArchievementType.PlayTraining).process);
    }

    [Fact]
    public void DummyShotWhileSinkingIsNotCountedAndGoesDownOnce()
    {
        GameHost.Run("tap btnTraining");
        HashSet<Bia> up = new HashSet<Bia>();
        Bia sinking = null;
        // Steps one frame at a time for up to 300 frames, remembering dummies that stood up (y
        // above -0.001). It stops on the first of those that has dropped below -0.01, that is, one
        // going down.
        for (int i = 0; i < 300 && sinking == null; i++)
        {
            GameHost.Wait(GameHost.FrameStep);
            Bia[] bias = Object.FindObjectsOfType<Bia>();
            sinking = bias.FirstOrDefault(b => up.Contains(b) && b.transform.position.y < -0.01f);
            up.UnionWith(bias.Where(b => b.transform.position.y > -0.001f));
        }
        int downs = 0;
        // Counts OnBiaShowedDown events for the sinking dummy only.
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBiaShowedDown.ToString(), d => downs += d == sinking ? 1 : 0);
        Transform cam = Camera.main.transform;
        Vector3 target = sinking.transform.position + Vector3.up;
        // Traces a ray from the camera toward a point one unit above the sinking dummy, with range
        // 100.
        Object.FindObjectsOfType<BulletTracing>()[0].Trace(new Ray(cam.position, target - cam.position), 100, 1);
        GameHost.Wait(1.5f);
        Assert.False(sinking.IsHitted());
        // Hit mid-way, the dummy still went down exactly once.
        Assert.Equal(1, downs);
    }
}
