/*
 * Navigates between menu panels under one Canvas, where a panel is a child whose name contains
 * "Scene" and the last active one counts as current. Start registers the event handlers; once the
 * Menu scene loads, FindAllScene caches the panel references and SetDefaultScene picks the first
 * panel to show. TransitionToScene pushes the current panel onto a static history and swaps panels
 * behind a fade to black. The back event pops that history, or exits through ValvirelPurchase when
 * the history is empty. Fighting or training loads a separate Unity scene instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneHandler : MonoBehaviour
{
    //Ref
    private WorldMapScene worldMapScene;
    private WeaponShopScene weaponShopScene;
    private MissionInfoScene missionInfoScene;
    private InventoryScene inventoryScene;
    private StoreScene storeScene;
    private MissionResultScene missionResultScene;
    private QuestScene questScene;
    private OpenChestScene openChestScene;
    private ArchievementScene archievementScene;
    private InviteFriendScene inviteFriendScene;

    private Image black;
    private Transform tCanvas;

    /// <summary>
    /// Static, so it is shared by every SceneHandler and persists across Unity scene loads until
    /// ClearSceneHistory empties it.
    /// </summary>
    private static List<Transform> sceneHistory = new List<Transform>();

    // Start is called before the first frame update
    void Start()
    {
        //Register Event
        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_WeaponShop.ToString(), (object u) =>
        {
            TransitionToScene(weaponShopScene.transform);
        });
        // Stores the chosen level in Controller and fills the mission info panel with that level's
        // map data before showing it.
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnChooseLevel.ToString(), (object intLevel) =>
        {
            int level = (int)intLevel;
            MapDataParser.Map map = Configurator.Ins.GetMapData(level);
            Controller.Ins.SetChooseMapLevel(level);
            missionInfoScene.Init(map);
            TransitionToScene(missionInfoScene.transform);
        });
        // Skips the mission info panel and goes straight to inventory, with the level still
        // recorded.
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnQuickPlay.ToString(), (object intLevel) =>
        {
            int level = (int)intLevel;
            Controller.Ins.SetChooseMapLevel(level);
            TransitionToScene(inventoryScene.transform);
        });
        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_TopMenuBack.ToString(), (object u) =>
        {
            // The current panel is captured before the fade because the swap runs inside BlackOut
            // 0.3 s later. The popped panel is not pushed back, so repeated back presses walk down
            // the stack.
            Transform activeScene = FindActiveScene();
            Transform lastScene = PopLastScene();
            if (lastScene == null)
            {
                // Quit game
                ValvirelPurchase.instance.Exit();
            }
            else
            {
                //Back to last scene
                BlackOut(() =>
                {
                    activeScene.gameObject.SetActive(false);
                    lastScene.gameObject.SetActive(true);
                });
            }
        });
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnSceneLoaded.ToString(), (object scene) =>
        {
            // References are filled only when the loaded scene is named Menu; the handlers that
            // use them rely on this having run first.
            if (((Scene)scene).name == "Menu")
            {
                this.FindAllScene();
                this.SetDefaultScene();
                storeScene.InitIAP();
            }
        });
        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_MissionInfo_Accept.ToString(), (object u) =>
        {
            TransitionToScene(inventoryScene.transform);
        });
        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_Inventory_Change.ToString(), (object u) =>
        {
            TransitionToScene(weaponShopScene.transform);
        });
        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_ToStoreScene.ToString(), (object storeName) =>
        {
            // The store tab is chosen inside the fade callback, after the store panel has been
            // activated.
            TransitionToScene(storeScene.transform, () =>
            {
                storeScene.ToStore(storeName as String);
            });
        });
        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_Fight.ToString(), (object u) =>
        {
            // Turns the tutorial object on, then loads the Unity scene named by the chosen level's
            // map.
            ShowTut(true);
            MapDataParser.Map map = Configurator.Ins.GetMapData(Controller.Ins.GetChooseMapLevel());
            SceneManager.LoadScene(map.mapName);
        });
        EventManager.registerIfNotRegister(Constants.ZCEvent.ToWordMapScene.ToString(), (object u) =>
        {
            // Jumps to the world map with no fade and no history entry, and restores the
            // StaticLayer overlay.
            Transform activescene = this.FindActiveScene();
            activescene.gameObject.SetActive(false);
            worldMapScene.gameObject.SetActive(true);
            tCanvas.Find("StaticLayer").gameObject.SetActive(true);
        });
        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_ToQuestScene.ToString(), (object u) =>
        {
            TransitionToScene(questScene.transform);
        });

        EventManager.registerIfNotRegister(Constants.ZCEvent.ToArchievement.ToString(), (object u) =>
        {

            TransitionToScene(archievementScene.transform);

        });
        EventManager.registerIfNotRegister(Constants.ZCEvent.ToInviteFriendScene.ToString(), ToInviteFriendScene);
    }

    private void ShowTut(bool show)
    {
        Transform tuts = Utils.FindDeepChild(tCanvas, "Tuts");
        tuts.gameObject.SetActive(show);
    }

    /// <summary>
    /// Picks the first panel from the last mission's result. A zombie mission shows the result
    /// panel with kill and reward data; a dummy mission shows it with the dummy count and its
    /// dollar reward; anything else shows the world map. StaticLayer is hidden while the result
    /// panel is up, and the OK action restores it. After a zombie mission, OK opens the chest panel
    /// on a win and the world map otherwise.
    /// </summary>
    private void SetDefaultScene()
    {
        //Default scene
        worldMapScene.gameObject.SetActive(false);
        missionResultScene.gameObject.SetActive(false);
        if (MissionResultData.Ins.missionType == Constants.MissionType.ShootZombie)
        {
            missionResultScene.gameObject.SetActive(true);
            this.missionResultScene.SetKillZombieInfo(
                MissionResultData.Ins.isWin,
                MissionResultData.Ins.missionNum,
                MissionResultData.Ins.zombieKilled,
                MissionResultData.Ins.headShots,
                MissionResultData.Ins.rewardGold,
                MissionResultData.Ins.rewardDollar,
                MissionResultData.Ins.rewardExp,
                MissionResultData.Ins.totalRewardGold,
                MissionResultData.Ins.totalRewardDollar,
                MissionResultData.Ins.totalRewardExp);
            missionResultScene.SetOKAction(() =>
            {
                Transform activeScene = this.FindActiveScene();
                activeScene.gameObject.SetActive(false);
                tCanvas.Find("StaticLayer").gameObject.SetActive(true);
                if (MissionResultData.Ins.isWin)
                {
                    openChestScene.gameObject.SetActive(true);
                }
                else
                {
                    worldMapScene.gameObject.SetActive(true);
                }
            });
            tCanvas.Find("StaticLayer").gameObject.SetActive(false);
        }
        else if (MissionResultData.Ins.missionType == Constants.MissionType.ShootDummy)
        {
            missionResultScene.gameObject.SetActive(true);
            int rewardDollar = Configurator.Ins.GetRewardDollarForShotDummy(MissionResultData.Ins.dummyShoted);
            this.missionResultScene.SetKillDummyInfo(MissionResultData.Ins.dummyShoted, rewardDollar);
            missionResultScene.SetOKAction(() =>
            {
                Transform activeScene = this.FindActiveScene();
                activeScene.gameObject.SetActive(false);
                tCanvas.Find("StaticLayer").gameObject.SetActive(true);
                worldMapScene.gameObject.SetActive(true);
            });
            tCanvas.Find("StaticLayer").gameObject.SetActive(false);
        }
        else
        {
            worldMapScene.gameObject.SetActive(true);
            Transform tStaticLayer = Utils.FindDeepChild(this.tCanvas.transform, "StaticLayer");
            tStaticLayer.gameObject.SetActive(true);
        }

        // Resetting to None means the result panel appears once per mission, and a later Menu load
        // goes straight to the world map.
        MissionResultData.Ins.missionType = Constants.MissionType.None;
    }

    public static void ClearSceneHistory()
    {
        sceneHistory.Clear();
    }

    /// <summary>
    /// Returns null on an empty history, which the back handler treats as a request to exit.
    /// </summary>
    private Transform PopLastScene()
    {
        if (sceneHistory.Count == 0)
        {
            return null;
        }
        Transform res = sceneHistory[sceneHistory.Count - 1];
        sceneHistory.RemoveAt(sceneHistory.Count - 1);
        return res;
    }

    private void FindAllScene()
    {
        tCanvas = GameObject.Find("Canvas").transform;
        // Resources.FindObjectsOfTypeAll also returns inactive objects, so hidden panels are
        // found; the first match of each type is used.
        worldMapScene = Resources.FindObjectsOfTypeAll<WorldMapScene>()[0];
        weaponShopScene = Resources.FindObjectsOfTypeAll<WeaponShopScene>()[0];
        missionInfoScene = Resources.FindObjectsOfTypeAll<MissionInfoScene>()[0];
        inventoryScene = Resources.FindObjectsOfTypeAll<InventoryScene>()[0];
        storeScene = Resources.FindObjectsOfTypeAll<StoreScene>()[0];
        missionResultScene = Resources.FindObjectsOfTypeAll<MissionResultScene>()[0];
        questScene = Resources.FindObjectsOfTypeAll<QuestScene>()[0];
        openChestScene = Resources.FindObjectsOfTypeAll<OpenChestScene>()[0];
        archievementScene = Resources.FindObjectsOfTypeAll<ArchievementScene>()[0];
        inviteFriendScene = Resources.FindObjectsOfTypeAll<InviteFriendScene>()[0];
        black = GameObject.Find("BlackImage").GetComponent<Image>();
    }


    /// <summary>
    /// Scans Canvas children in sibling order and returns the last active one whose name contains
    /// "Scene". For example, if WorldMapScene and a later sibling StoreScene are both active,
    /// StoreScene is returned. If none is active, it logs an error and returns null.
    /// </summary>
    private Transform FindActiveScene()
    {
        List<Transform> list_scene = new List<Transform>();
        foreach (Transform child in tCanvas)
        {
            if (child.gameObject.name.Contains("Scene"))
            {
                list_scene.Add(child);
            }
        }
        for (int i = list_scene.Count - 1; i >= 0; i--)
        {
            if (list_scene[i].gameObject.activeSelf)
            {
                return list_scene[i];
            }
        }
        Debug.LogError("error");
        return null;
    }

    /// <summary>
    /// Tells MissionHandler a training run is starting, then loads the Training scene.
    /// </summary>
    internal static void ToTraining()
    {
        MissionHandler.Ins.OnPlayTraining();
        SceneManager.LoadScene("Training");
    }

    /// <summary>
    /// Fades the black image in over 0.3 s, runs onComplete at full black, then fades it out over
    /// 0.3 s. raycastTarget is on for the whole 0.6 s, so the image takes UI clicks meant for the
    /// panels beneath it.
    /// </summary>
    private void BlackOut(Action onComplete)
    {
        black.raycastTarget = true;
        Color transparentColor = new Color(0f, 0f, 0f, 0f);
        Color blackColor = new Color(0f, 0f, 0f, 1f);
        LeanTween.value(black.gameObject, transparentColor, blackColor, 0.3f)
        .setOnUpdate((Color newColor) =>
        {
            black.color = newColor;
        })
        .setOnComplete(() =>
        {
            onComplete.Invoke();
            
            LeanTween.value(black.gameObject, blackColor, transparentColor, 0.3f)
            .setOnUpdate((Color newColor) =>
            {
                black.color = newColor;
            })
            .setOnComplete(() =>
            {
                black.raycastTarget = false;
            });
        });
    }

    private void TransitionToScene(Transform nextScene, Action onComplete = null)
    {
        Transform curActiveScene = this.FindActiveScene();
        // Names are compared so that moving to the panel already active adds no history entry,
        // although the fade still plays.
        if (curActiveScene.gameObject.name != nextScene.gameObject.name)
        {
            sceneHistory.Add(curActiveScene);
        }
        this.BlackOut(() =>
        {
            curActiveScene.gameObject.SetActive(false);
            nextScene.gameObject.SetActive(true);
            if (onComplete != null) onComplete.Invoke();
        });
    }

    private void ToInviteFriendScene(object u)
    {
        TransitionToScene(inviteFriendScene.transform);
    }

    private static void QuitApplication(){
        Application.Quit();
    }
}
