/*
 * Runs the world map screen. On the first Start of a run it updates and saves the daily login
 * streak, then hooks each map button to an event or dialog, places mission slots on the map and
 * sets the in-app purchase callbacks. OnEnable and OnDisable add and remove the rank-up listener
 * as a pair, and OnEnable also refreshes the quest and achievement exclamation marks, which bounce
 * every two seconds while shown. UpdateTrainingCount calls itself again each second to show the
 * remaining training count. Player state lives in the PlayerSave, Controller and Configurator
 * singletons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WorldMapScene : MonoBehaviour
{
	/// <summary>
	/// Static, so it keeps its value when the scene loads again; the login check runs only on the
	/// first Start in a run.
	/// </summary>
	private static bool processDailyLogin = true;

    void Start()
    {
		if (processDailyLogin) {
			processDailyLogin = false;

			// This is yesterday's day of year. A stored lastLoginDay equal to it means the player
			// came back on the next day, so the streak continues. For example, today 100 and
			// stored 99 gives streak + 1, and today 1 with stored 365 (or 366) too. Any other day
			// but today resets the streak; if the stored day is already today, it stays as it is.
			int yesterday = System.DateTime.Now.AddDays(-1).DayOfYear;

			if (PlayerSave.Ins.lastLoginDay == yesterday) {
				PlayerSave.Ins.loginStreak++;

				// The streak wraps past the number of daily bonus entries: with 7 entries, a
				// streak of 7 becomes 8 and is set back to 1.
				int maxStreak = Configurator.Ins.GetDailyBonusCfg ().Count;
				if (PlayerSave.Ins.loginStreak > maxStreak) {
					PlayerSave.Ins.loginStreak = 1;
				}
				// The login dialog opens on its own only when the streak continues; a reset or a
				// second visit on the same day shows nothing here.
				DialogMan.Ins.CreateDialogDailyLogin ();

			} else if (PlayerSave.Ins.lastLoginDay != Utils.GetCurrentDayOfYear ()) {
				PlayerSave.Ins.loginStreak = 1;
			}
			// Stores today's day, not yesterday, so tomorrow's check matches it against its own
			// yesterday.
			PlayerSave.Ins.lastLoginDay = Utils.GetCurrentDayOfYear ();
			PlayerSave.Ins.Save ();

			TopMenu.Ins.UpdateView ();
		}

		ShowMission ();
        Utils.FindDeepChild(transform, "btnWeaponShop").GetComponent<Button>().onClick.AddListener(()=> {
            EventManager.fire(Constants.ZCEvent.UI_Click_WeaponShop.ToString());
        });

		Utils.FindDeepChild(transform, "btnStore").GetComponent<Button>().onClick.AddListener(()=> {
			EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "gold");
		});
		
        Button btnQuest = Utils.FindDeepChild(transform, "btnQuest").GetComponent<Button>();
        btnQuest.onClick.AddListener(()=> {
			EventManager.fire(Constants.ZCEvent.UI_ToQuestScene.ToString());
		});
        Button btnTraining = Utils.FindDeepChild(transform, "btnTraining").GetComponent<Button>();
        btnTraining.onClick.AddListener(()=> {
            EventManager.fire(Constants.ZCEvent.UI_ToTraining.ToString());
        });

        // Starts the once-a-second training count refresh after a one-second delay.
        Invoke("UpdateTrainingCount", 1f);

        Button btnAchie = Utils.FindDeepChild(transform, "btnArchievement").GetComponent<Button>();
        btnAchie.onClick.AddListener(()=> {
            EventManager.fire(Constants.ZCEvent.ToArchievement.ToString());
        });

        Utils.FindDeepChild(transform, "btnInviteFriend").GetComponent<Button>().onClick.AddListener(()=> {
            EventManager.fire(Constants.ZCEvent.ToInviteFriendScene.ToString());
        });

		Button btnEvent = Utils.FindDeepChild (transform, "btnEvent").GetComponent<Button> ();
		btnEvent.onClick.AddListener (()=> {
		
			DialogMan.Ins.CreateDialogFirstTimeCharge();
			
		});

		Utils.FindDeepChild (transform, "btnTest").GetComponent<Button> ().onClick.AddListener (() => {
			EventManager.fire (Constants.ZCEvent.TestEvent.ToString());
		});

		Utils.FindDeepChild (transform, "btnDailyLogin").GetComponent<Button> ().onClick.AddListener (() => {
			DialogMan.Ins.CreateDialogDailyLogin();
		});

		Utils.FindDeepChild (transform, "btnQuickPlay").GetComponent<Button> ().onClick.AddListener (() => {
			// Mission indexes start at 0 and levels at 1, so index 0 plays level 1; with an empty
			// list the button does nothing.
			List<int> listShowMissionAvaiable = GameUtils.Ins.GetListMissionIdxToShow();
			if (listShowMissionAvaiable.Count > 0) {
				Controller.Ins.SetChooseMapLevel(listShowMissionAvaiable[0] + 1);
				EventManager.fire (Constants.ZCEvent.OnQuickPlay.ToString(), listShowMissionAvaiable[0] + 1);
			} 
		});


		Transform desigerToolBox = Utils.FindDeepChild (transform, "DesignerToolBox");

		Utils.FindDeepChild (desigerToolBox, "btnPlay").GetComponent<Button> ().onClick.AddListener (() => {
			// Empty text is skipped; any other text goes to int.Parse, which throws if it is not a
			// whole number.
			string levelNumber = Utils.FindDeepChild(desigerToolBox, "LevelNum").GetComponent<Text>().text;
			if (levelNumber != string.Empty) {
				int nLevelNum = int.Parse (levelNumber);
				EventManager.fire (Constants.ZCEvent.OnChooseLevel.ToString(), nLevelNum);
			}
		});

		Utils.FindDeepChild (desigerToolBox, "btnResetData").GetComponent<Button> ().onClick.AddListener (() => {
			// Saving right after the reset keeps the cleared data, and the top menu is redrawn to
			// show it.
			PlayerSave.Ins.Reset();
			PlayerSave.Ins.Save();
			TopMenu.Ins.UpdateView();
		});

        // The first-time charge offer opens once per Controller lifetime, only when no tutorial is
        // pending and the player has never charged.
        if (!TutorialHandler.Ins.IsTutorialAvailable() && !Controller.Ins.showedFirstTimeChargePromotion && !PlayerSave.Ins.chargedFirstTime) {
            DialogMan.Ins.CreateDialogFirstTimeCharge();
            Controller.Ins.showedFirstTimeChargePromotion = true;
        }

        if (TutorialHandler.Ins.IsTutorialAvailable()) {
		 	EventManager.fire(Constants.ZCEvent.FirstTimePlay.ToString(), null, true);
		}

		PrintHelper.instance.HideByName ("btnInviteFriend");

		InitIAP ();
		PrintHelper.instance.FindAllUI ();

	}

	public void InitIAP () {
		// The failure reason is not used; a generic charge error dialog opens with empty text.
		IAP.Ins.setOnPurchasedFailed((reason)=> {
			GameUtils.Ins.ShowDialogChargeError(string.Empty);
		});

		IAP.Ins.setOnPurchasedSuccess((id) => {
			InAppConfig productCfg = Configurator.Ins.GetProductCfg (id);
			// The reward depends on a substring of storeAbstractID: "cash" adds dollars, and
			// "gold" adds gold. An id holding both gets dollars, and an id holding neither only
			// redraws the top menu.
			if (productCfg.storeAbstractID.Contains ("cash")) {
				MissionHandler.Ins.OnCompleteIAPPurchase();
				EventManager.fire (Constants.ZCEvent.OnChargedSuccess.ToString ());
				PlayerSave.Ins.AddDollar(productCfg.amount);
				PlayerSave.Ins.Save();
			} else if (productCfg.storeAbstractID.Contains ("gold")) {
				EventManager.fire (Constants.ZCEvent.OnChargedSuccess.ToString ());
				MissionHandler.Ins.OnCompleteIAPPurchase();
				PlayerSave.Ins.AddGold(productCfg.amount);
				PlayerSave.Ins.Save();
			}

			TopMenu.Ins.UpdateView();
		});
	}

    void OnEnable()
    {
        // The tween on the mark is canceled first, so each enable starts a fresh bounce loop
        // instead of adding another.
        GameObject redDot = Utils.FindDeepChild(Utils.FindDeepChild(transform, "btnQuest").GetComponent<Button>().transform, "ExclamationMark").gameObject;
        LeanTween.cancel(redDot);
        if (IsQuestRedDotAvailable())
        {
            redDot.SetActive(true);
            BounceExclamationMark(redDot);
        }
        else
        {
            redDot.SetActive(false);
        }

        GameObject redDot1 = Utils.FindDeepChild(Utils.FindDeepChild(transform, "btnArchievement").GetComponent<Button>().transform, "ExclamationMark").gameObject;
        LeanTween.cancel(redDot1);
        if (IsArchievementRedDotAvailable())
        {
            redDot1.SetActive(true);
            BounceExclamationMark(redDot1);
        }
        else
        {
            redDot1.SetActive(false);
        }

        // Paired with the removal in OnDisable, so the rank-up dialog is handled only while this
        // scene is enabled.
        EventManager.registerIfNotRegister(Constants.ZCEvent.RankUp.ToString(), ShowRankUp);

        // A nonzero IsFreshInGame flag skips the ad once and is set back to 0, so the next enable
        // shows the ad.
        if (PlayerPrefs.GetInt("IsFreshInGame", 0) == 0)
        {
            ShowAd();
        }
        else
        {
            PlayerPrefs.SetInt("IsFreshInGame", 0);
        }
    }

    void ShowAd()
    {
        Debug.Log("+++ Map.ShowAd");
        AdVedioCallBack.Instance.DoDelay("10");
    }

    void OnDisable()
    {
        EventManager.removeListener(Constants.ZCEvent.RankUp.ToString(), ShowRankUp);
    }

    void ShowRankUp(object data)
    {
        // The event data must be a boxed int, or the cast throws.
        int rank = (int)data;
        DialogOK dialog = DialogMan.Ins.CreateOKDialog();
        dialog.SetText("Congratulation you have reached rank {0}", rank + "");
    }

    void BounceExclamationMark(GameObject go)
    {
        // The loop stops once the mark is destroyed or hidden. Otherwise it bounces and books
        // itself again two seconds later on the same object, so LeanTween.cancel on that object
        // ends it.
        if (go == null || !go.activeSelf)
            return;

        Fx.SetBounce(go);

        LeanTween.delayedCall(go, 2f, () => {
            BounceExclamationMark(go);
        });
    }

    void ShowMission()
    {
        List<int> listMissionIdx = GameUtils.Ins.GetListMissionIdxToShow();
        foreach (int idx in listMissionIdx)
        {
            // Map data is looked up by level number, idx + 1, and the slot is placed under the
            // child named "P_" plus the map name.
            MapDataParser.Map map = Configurator.Ins.GetMapData(idx + 1);
            string mapName = map.mapName;
            Transform parent = Utils.FindDeepChild(transform, "P_" + mapName);
            LevelChoose slot = Instantiate(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.LevelChoose.ToString()) as GameObject).GetComponent<LevelChoose>();
            slot.Init(idx + 1);

            slot.transform.SetParent(parent);
            slot.transform.localScale = Vector3.one;
            // The world position is cleared, and then the local position is set to 26 units below
            // the parent's origin.
            slot.transform.position = Vector3.zero;
            slot.GetComponent<RectTransform>().localPosition = new Vector3(0, -26, 0);
        }
    }

    void UpdateTrainingCount()
    {
        // Unity's == reports a destroyed object as null, so the Invoke loop ends once this
        // component is gone.
        if (this == null)
        {
            return;
        }

        // Remaining equals the maximum minus the recorded milestones: a maximum of 5 with 2
        // milestones shows 3.
        int trainingCountRemain = Configurator.Ins.GetMaxTrainingCount() - PlayerSave.Ins.listTrainingMileStone.Count;
        Utils.FindDeepChild(transform, "TrainingCount").GetComponent<CText>().SetText(trainingCountRemain + string.Empty, false);
        Invoke("UpdateTrainingCount", 1f);

    }

	/// <summary>
	/// Returns true at the first quest that is finished but not claimed, and false for an empty
	/// list.
	/// </summary>
	bool IsQuestRedDotAvailable()
    {
        List<QuestModel> listQuest = MissionHandler.Ins.GetPlayerQuest();
        foreach (QuestModel qm in listQuest)
        {
            if (GameUtils.Ins.IsQuestFinishedButNotClaimed(qm))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true at the first achievement that is complete but not claimed, and false if there
    /// is none.
    /// </summary>
    bool IsArchievementRedDotAvailable()
    {
        List<Configurator.ArchievementCfg> achieCfglist = Configurator.Ins.GetListArchievementCfg();
        foreach (Configurator.ArchievementCfg achieCfg in achieCfglist)
        {
            if (GameUtils.Ins.IsArchievementCompleteAndNotClaimed(achieCfg))
            {
                return true;
            }
        }

        return false;
    }

}
