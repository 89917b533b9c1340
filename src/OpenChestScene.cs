/*
 * Runs the chest-opening screen. Start rebuilds one chest button per configured reward and a
 * running sum of their chances. Each click draws a weighted random reward, grants it, saves the
 * player and marks that chest as opened by renaming it. After the third open a bottom menu
 * appears. Completing a video, through either the Tapjoy event or VideoCallBack_Chest, adds three
 * more opens and hides the menu. When the count reaches a raised limit, the screen fires a return
 * to the world map after one second.
 */
using UnityEngine;
using System.Collections.Generic;
using ZC.UI;
using UnityEngine.UI;
using System;

public class OpenChestScene : MonoBehaviour
{
    public Transform chestContainer;
    public Transform bottomMenu;

    private int maxChestCanOpen = 3;

    /// <summary>
    /// Opens so far this visit. Checked against maxChestCanOpen to block clicks and to choose the
    /// end-of-screen action.
    /// </summary>
    int chestOpened;

    /// <summary>
    /// Cumulative chance thresholds, one per reward in config order. The last entry is the total
    /// weight.
    /// </summary>
    private List<float> percents = new List<float>();

    private Button btnWathVid;
    private Button btnOpenByGold;

    void Awake()
    {
        btnWathVid = Utils.FindDeepChild(bottomMenu, "btnWatchVideo").GetComponent<Button>();
        btnOpenByGold = Utils.FindDeepChild(bottomMenu, "btnOpenGold").GetComponent<Button>();

        Adunion4Unity.Instance.PrintChild(btnOpenByGold.transform);
        // The gold button is relabelled as a second video button and its icon is hidden. Its click
        // plays a video ad and registers VideoCallBack_Chest as the completion handler.
        btnOpenByGold.gameObject.GetComponentInChildren<Text>().text = "Video";
        Utils.FindDeepChild(btnOpenByGold.transform, "Icon").GetComponent<Image>().enabled = false;



        btnWathVid.onClick.AddListener(() =>
        {
            DialogMan.Ins.ShowWaiting(true);

            //Gọi Tapjoy Video
            TapjoyHandler.Ins.OnUserTapOpenChest((Constants.Error error) =>
            {
                DialogMan.Ins.ShowWaiting(false);
                GameUtils.Ins.HandleTapjoyCallBack(error);
			});
		});

        btnOpenByGold.onClick.AddListener(() =>
        {
            Debug.Log("+++ Click 5 gold");
            Adunion4Unity.Instance.ShowVideoAd("22");
            AdVedioCallBack.Instance.SetCallback(this.VideoCallBack_Chest);
        });


        // TapjoyHandler.HandleVideoComplete fires this event when a video started by
        // OnUserTapOpenChest finishes. Three more opens are granted and the menu is closed.
        EventManager.registerIfNotRegister(Constants.ZCEvent.TapjoyOpenChestComplete.ToString(), (object u) =>
        {
            maxChestCanOpen += 3;
            DialogMan.Ins.ShowWaiting(false);
            bottomMenu.gameObject.SetActive(false);

        });

        Utils.FindDeepChild(bottomMenu, "btnNo").GetComponent<Button>().onClick.AddListener(() =>
        {
            EventManager.fire(Constants.ZCEvent.ToWordMapScene.ToString());
        });

        PrintHelper.instance.HideByName("btnWatchVideo");
        PrintHelper.instance.FindAllUI();

        PrintHelper.instance.HideByName("Girl");
        PrintHelper.instance.HideByName("Canvas/StaticLayer/TopMenu/btnBack");
    }

    private void OnEnable()
    {
        // Paired with OnDisable, which shows the back button again, so the button is hidden only
        // while this screen is active.
        PrintHelper.instance.HideByName("Canvas/StaticLayer/TopMenu/btnBack");
		this.ShowAd();
    }

    private void ShowAd()
    {
        Debug.Log("+++ Chest.ShowAd");
    }


    void OnDisable()
    {
        PrintHelper.instance.ShowByName("Canvas/StaticLayer/TopMenu/btnBack");
    }

    // Use this for initialization
    void Start()
    {
        bottomMenu.gameObject.SetActive(false);

        //remove old
        foreach (Transform t in chestContainer)
        {
            // Destroy is deferred to the end of the frame. Old chests therefore still sit in the
            // container while the new ones are parented.
            Destroy(t.gameObject);
        }
			
        chestOpened = 0;
        // Reset here because Init replays Start. This discards extra opens earned from videos on
        // an earlier visit.
        maxChestCanOpen = 3;

        List<ChestRewardItem> list = Configurator.Ins.GetListChestItemConfig();

        float sum = 0;

        percents.Clear();
        // Example: chances 50, 30, 20 give thresholds 50, 80, 100.
        foreach (ChestRewardItem crw in list)
        {
            sum += crw.chance;
            percents.Add(sum);
        }


        for (int i = 0; i < list.Count; ++i)
        {
            ChestRewardItem item = list[i];

            GameObject chest = Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("UI/Chest")) as GameObject;

            chest.transform.SetParent(chestContainer);
            chest.transform.localPosition = Vector3.zero;
            chest.transform.localScale = Vector3.one;

            // The lambda captures this iteration's chest variable, so each button passes its own
            // object.
            chest.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickChest(chest);
            });
        }


    }

    public void Init()
    {
        Start();
    }

    private void OnClickChest(GameObject chest)
    {
        // The name suffix serves as the per-chest opened flag, so clicking an opened chest again
        // does nothing.
        if (chest.name.Contains("_opened"))
        {
            return;
        }

        if (chestOpened >= maxChestCanOpen)
        {
            return;
        }


        SoundPlayer.Ins.playSound(Constants.ZCSound.OpenChest.ToString());

        //Random Item
        int index = percents.Count - 1;
        // Draws a value between zero and the total weight, and the first threshold above it wins.
        // With thresholds 50/80/100, a draw of 65 picks index 1. Because index starts at the last
        // entry, a draw equal to the total, which no threshold exceeds, still selects the last
        // reward.
        float rand = UnityEngine.Random.Range(0f, percents[percents.Count - 1]);
        for (int i = 0; i < percents.Count; ++i)
        {
            if (rand < percents[i])
            {
                index = i;
                break;
            }
        }
        // Fetched again from config. The index lines up with percents as long as this list has the
        // same order Start used.
        List<ChestRewardItem> list = Configurator.Ins.GetListChestItemConfig();
        SetChestReward(chest, list[index]);

        AddItemToPlayer(list[index]);



        //save player
        PlayerSave.Ins.Save();
        TopMenu.Ins.UpdateView();

        chestOpened++;


        //chest open
        chest.name = chest.name + "_opened";

        // Only the third open shows the menu, and this is tested before the limit. With the
        // starting limit of 3, the else branch is not reached on that click. After one video
        // raises the limit to 6, the sixth open takes the else branch.
        if (chestOpened == 3)
        {
            //show bottom menu
            bottomMenu.gameObject.SetActive(true);
            btnWathVid.gameObject.SetActive(false);
        }
        else if (chestOpened == maxChestCanOpen)
        {

            Invoker.invoke(() =>
            {
                EventManager.fire(Constants.ZCEvent.ToWordMapScene.ToString());
            }, 1.0f);
        }
    }

    private void AddItemToPlayer(ChestRewardItem chestRewardItem)
    {
        RewardItem rewardItem = chestRewardItem.rewardItem;

        Utils.AddItemForPlayer(rewardItem.itemType, rewardItem.subType, chestRewardItem.amount);
    }

    private void SetChestReward(GameObject chest, ChestRewardItem item)
    {
        Image spriteImg = Utils.FindDeepChild(chest.transform, "Icon").GetComponent<Image>();
        CText amount = Utils.FindDeepChild(chest.transform, "Amount").GetComponent<CText>();
        Image chestImg = Utils.FindDeepChild(chest.transform, "ChestImg").GetComponent<Image>();
        Image glow = Utils.FindDeepChild(chest.transform, "Glow").GetComponent<Image>();
        glow.gameObject.SetActive(true);

        chestImg.gameObject.SetActive(false);
        spriteImg.gameObject.SetActive(true);
        amount.gameObject.SetActive(true);
        var prefixIconPath = "UI/XaiChung/";
        string spritePath = prefixIconPath + Mapping.GetItemSpriteName(item.rewardItem.itemType, item.rewardItem.subType);

        spriteImg.sprite = ResourceLoader.Ins.Load<Sprite>(spritePath);
        // Appending an empty string converts the amount to text.
        amount.SetText(item.amount + string.Empty);


        //effect
        LeanTween.rotateAroundLocal(glow.gameObject, Vector3.forward, 360, 15)
            .setLoopCount(-1);

        // Colour without its alpha, so each tween step replaces only the alpha. The alpha
        // ping-pongs between 1 and 0.1 over 2 seconds.
        var origin = new Color(glow.color.r, glow.color.g, glow.color.b);
        LeanTween.value(glow.gameObject, 1f, 0.1f, 2f)
            .setLoopPingPong()
            .setOnUpdate((float alphaValue) =>
            {
                glow.color = new Color(origin.r, origin.g, origin.b, alphaValue);
            });

        Fx.SetBounce(spriteImg.gameObject);
    }

    #region x
    /// <summary>
    /// Completion handler for the ad started by the relabelled gold button. It adds three opens and
    /// hides the menu, like the Tapjoy event, and also refreshes the top menu.
    /// </summary>
    public void VideoCallBack_Chest()
    {
        TopMenu.Ins.UpdateView();
        maxChestCanOpen += 3;
        bottomMenu.gameObject.SetActive(false);
    }
    #endregion
}
