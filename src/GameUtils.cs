using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dialog shortcuts and mission helpers. The static flags are read by Controller (bulletFlag),
/// IngameHUD (viewVideo) and DialogSetting (dialogFlag).
/// </summary>
public class GameUtils
{
    /// <summary>
    /// Set when a video earned a free clip; Controller.Update gives the clip and clears it.
    /// </summary>
    public static bool bulletFlag = false;
    /// <summary>
    /// True while the weapon shop (and its video icon) is shown.
    /// </summary>
    public static bool dialogFlag = false;
    /// <summary>
    /// Set when a video earned an item; IngameHUD.Update refreshes the item counts and clears it.
    /// </summary>
    public static bool viewVideo = false;

    static GameUtils ins;
    public static GameUtils Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new GameUtils();
            }
            return ins;
        }
    }

    DialogYesNo dialogNoBullet;

    /// <summary>
    /// Zero-based indices of the missions the map offers: the next unfinished one first (quick
    /// play takes it), then the finished ones in order.
    /// </summary>
    public List<int> GetListMissionIdxToShow()
    {
        List<int> finished = new List<int>();
        int next = -1;
        for (int idx = 0; Configurator.Ins.GetMapData(idx + 1) != null; idx++)
        {
            if (PlayerSave.Ins.listFinishedMissionsIdx.Contains(idx))
            {
                finished.Add(idx);
            }
            else if (next < 0)
            {
                next = idx;
            }
        }
        if (next >= 0)
        {
            finished.Insert(0, next);
        }
        return finished;
    }

    public bool IsQuestFinishedButNotClaimed(QuestModel q)
    {
        return q.currentCount >= q.countRequire && !q.claimed;
    }

    /// <summary>
    /// True when the player's progress reaches the next level whose reward is not taken yet.
    /// </summary>
    public bool IsArchievementCompleteAndNotClaimed(Configurator.ArchievementCfg c)
    {
        PlayerSave.ArchievementSave save = PlayerSave.Ins.listArchievement.Find(a => a.type == c.type);
        if (save == null || save.claimedLevel >= c.countRequire.Count)
        {
            return false;
        }
        return save.process >= c.countRequire[save.claimedLevel];
    }

    public void HandleTapjoyCallBack(Constants.Error e)
    {
        switch (e)
        {
            case Constants.Error.NoInternetConnection:
                ShowDialogNoInternetConnection();
                break;
            case Constants.Error.CanNotConnectToAdServer:
                ShowDialogCannotConnectToAdServer();
                break;
            case Constants.Error.Tapjoy_ContentNotAvailable:
                ShowDialogOK("No video is available now. Please try again later");
                break;
            case Constants.Error.Tapjoy_ContentIsNotReady:
                ShowDialogOK("The video is not ready yet. Please try again in a moment");
                break;
        }
    }

    public void ShowDialogCannotConnectToAdServer()
    {
        ShowDialogOK("Cannot connect to the ad server. Please try again later");
    }

    public void ShowDialogChargeError(string s)
    {
        ShowDialogOK(s == string.Empty ? "The purchase failed. Please try again later" : s);
    }

    /// <summary>
    /// Offers to open the store's tab of the missing currency.
    /// </summary>
    public void ShowDialogInsufficientMoney(bool isDollar)
    {
        DialogYesNo dialog = DialogMan.Ins.CreateDialogYesNo();
        dialog.SetText(isDollar ? "Not enough dollars. Go to the store?" : "Not enough gold. Go to the store?");
        dialog.SetYesAction(() => {
            EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), isDollar ? "cash" : "gold");
        });
    }

    /// <summary>
    /// In a mission: offers a video for a free clip. Only one such dialog is open at a time.
    /// </summary>
    public void ShowDialogNoBullet()
    {
        if (dialogNoBullet != null)
        {
            return;
        }
        dialogNoBullet = DialogMan.Ins.CreateDialogYesNo();
        dialogNoBullet.SetText("Out of ammo! Watch a video to get a free clip?");
        dialogNoBullet.SetYesAction(() => {
            Adunion4Unity.Instance.ShowVideoAd("27");
            AdVedioCallBack.Instance.SetCallback(() => {
                bulletFlag = true;
                viewVideo = true;
            });
        });
    }

    public void ShowDialogNoInternetConnection()
    {
        ShowDialogOK("No internet connection. Please check your network");
    }

    /// <summary>
    /// In a mission, with no medkit or grenade left: offers a video for one.
    /// </summary>
    public void ShowDialogProp(bool isMedkit)
    {
        DialogYesNo dialog = DialogMan.Ins.CreateDialogYesNo();
        dialog.SetText(isMedkit ? "No medkit left! Watch a video to get one?" : "No grenade left! Watch a video to get one?");
        dialog.SetYesAction(() => {
            Adunion4Unity.Instance.ShowVideoAd("25");
            AdVedioCallBack.Instance.SetCallback(() => {
                if (isMedkit)
                {
                    PlayerSave.Ins.medKitNum++;
                }
                else
                {
                    PlayerSave.Ins.grenadeNum++;
                }
                PlayerSave.Ins.Save();
                viewVideo = true;
            });
        });
    }

    void ShowDialogOK(string text)
    {
        DialogMan.Ins.CreateOKDialog().SetText(text);
    }
}
