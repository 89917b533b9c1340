/*
 * Runs a dummy-shooting session. Every second a dummy rises at a random free nub: one time in
 * three a civilian, otherwise a soldier. The nub stays taken until that dummy's OnBiaShowedDown
 * event frees it and destroys the dummy. OnBiaGetHit counts soldier hits and takes a life for each
 * civilian hit. At zero lives, FinishTraining stops the spawning, disables input, writes the
 * dollar reward into MissionResultData and the save, and loads the Menu 1.5 seconds later. Both
 * event listeners are added in Start and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZCEvent = Constants.ZCEvent;
using ZCSound = Constants.ZCSound;
using MissionType = Constants.MissionType;

/// <summary>
/// Runs a training session: dummies rise at free nubs (the nubs sit where a dummy hides), soldiers
/// shot are counted, each civilian shot takes a life, and with no life left the session is paid
/// and the Menu shows the result.
/// </summary>
public class TrainingHandler : MonoBehaviour
{
    /// <summary>
    /// In seconds: one spawn attempt per interval, and each dummy's animation and stay times are
    /// passed on to Bia.SetShow.
    /// </summary>
    const float raiseInterval = 1.0f, animateTime = 0.3f, stayTime = 2.0f;

    public Transform[] nubs;
    public GameObject biaSoldier, biaCivilian;

    /// <summary>
    /// Three civilian hits end the session.
    /// </summary>
    private int trainingLife = 3;
    private List<Transform> freeNubs = new List<Transform>();
    private int dummyShoted = 0;
    private bool finished = false;

    void Start()
    {
        // A nub leaves this list when a dummy rises on it and returns on that dummy's
        // OnBiaShowedDown.
        freeNubs.AddRange(nubs);
        EventManager.registerIfNotRegister(ZCEvent.OnBiaGetHit.ToString(), OnBiaGetHit);
        EventManager.registerIfNotRegister(ZCEvent.OnBiaShowedDown.ToString(), OnBiaShowedDown);
        Invoker.invokeLaterFrame(() =>
        {
            SoundPlayer.Ins.playMusic(ZCSound.HorrorTheme2.ToString(), true);
        });
        InvokeRepeating("RaiseDummy", raiseInterval, raiseInterval);
    }

    void OnDestroy()
    {
        EventManager.removeListener(ZCEvent.OnBiaGetHit.ToString(), OnBiaGetHit);
        EventManager.removeListener(ZCEvent.OnBiaShowedDown.ToString(), OnBiaShowedDown);
    }

    void RaiseDummy()
    {
        // With every nub taken, this tick raises nothing and the next try comes one interval
        // later.
        if (freeNubs.Count == 0)
        {
            return;
        }
        Transform nub = freeNubs[Random.Range(0, freeNubs.Count)];
        // The nub is removed before the dummy is made, so no later tick can pick it while it is
        // occupied.
        freeNubs.Remove(nub);
        bool isCivilian = Random.Range(0, 3) == 0;
        GameObject goBia = Instantiate(isCivilian ? biaCivilian : biaSoldier) as GameObject;
        goBia.transform.position = nub.position;
        Bia bia = goBia.GetComponent<Bia>();
        bia.SetParentNub(nub);
        bia.SetShow(animateTime, stayTime, isCivilian);
    }

    void OnBiaGetHit(object data)
    {
        Bia bia = data as Bia;
        // Once finished, hits change nothing, but OnBiaShowedDown still frees nubs and destroys
        // dummies.
        if (finished)
        {
            return;
        }
        if (!bia.IsCivilian())
        {
            dummyShoted++;
            return;
        }
        SoundPlayer.Ins.playSound(ZCSound.FemaleCilivianGetHit.ToString(), false, false);
        // Only civilian hits reach here; soldier hits returned above after being counted.
        trainingLife--;
        IngameHUD.Ins.SetTrainingLife(trainingLife);
        if (trainingLife <= 0)
        {
            FinishTraining();
        }
    }

    void OnBiaShowedDown(object data)
    {
        Bia bia = data as Bia;
        freeNubs.Add(bia.GetNub());
        Destroy(bia.gameObject);
    }

    void FinishTraining()
    {
        finished = true;
        // This stops new dummies only; dummies already up still play out their show and hide.
        CancelInvoke("RaiseDummy");
        IngameHUD.Ins.EnableInput(false);

        // The pay depends only on the number of soldier hits, converted by the config.
        int rewardDollar = Configurator.Ins.GetRewardDollarForShotDummy(dummyShoted);
        MissionResultData result = MissionResultData.Ins;
        result.missionType = MissionType.ShootDummy;
        result.dummyShoted = dummyShoted;
        // The result's video doubles the totals, so they hold this session's pay only.
        result.rewardDollar = result.totalRewardDollar = rewardDollar;
        result.rewardGold = result.totalRewardGold = 0;
        result.rewardExp = result.totalRewardExp = 0;
        PlayerSave.Ins.AddDollar(rewardDollar);
        PlayerSave.Ins.Save();

        Invoker.invoke(() =>
        {
            SceneManager.LoadScene("Menu");
        }, 1.5f);
    }
}
