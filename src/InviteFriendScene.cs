/*
 * Shows the invite-friend reward tiers from configuration, a progress slider and a claim button,
 * all driven by the saved invited and claimed counts. Start fills one child of targets per tier,
 * then SetSliderAndClaimInfo sets the slider, reward text and claim state. Each claim updates the
 * save and calls SetSliderAndClaimInfo again, so the view follows the new counts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InviteFriendScene : MonoBehaviour
{
    public Transform targets;
    public Slider slider;
    public CText txtRewardGold;
    public Button btnClaim;
    public Button btnInvite;

    void Start()
    {

        var cfgList = Configurator.Ins.GetListInviteFriendCfg();
        for (int i = 0; i < targets.childCount; i++)
        {
            // Child i shows tier i, so the config list needs at least as many entries as targets
            // has children.
            SetInviteTarget(targets.GetChild(i), cfgList[i]);
        }
        SetSliderAndClaimInfo();
        btnInvite.onClick.AddListener(() =>
        {
            if (!Utils.IsInternetReachable())
            {
                GameUtils.Ins.ShowDialogNoInternetConnection();
                return;
            }
        });

    }
	/// <summary>
	/// The object starts hidden, and Start runs only once it is activated.
	/// </summary>
	void Awake() {
		gameObject.SetActive (false);
		}
    void OnInitFBComplete()
    {
    }


    void SetSliderAndClaimInfo()
    {
        var listIFCfg = Configurator.Ins.GetListInviteFriendCfg();
        // Clamped so that once every tier is claimed, the reward text still reads from the last
        // tier.
        int claimIdx = Mathf.Min(PlayerSave.Ins.claimedInviteFriendsCount, listIFCfg.Count - 1);
        // Progress is measured against the last tier: 4 invited with a final tier of 10 gives 0.4,
        // capped at 1.
        float newSliderValue = Math.Min((float)PlayerSave.Ins.invitedFriendsCount / (float)listIFCfg[listIFCfg.Count - 1].friendNum, 1f);
        slider.value = newSliderValue;
        txtRewardGold.SetText(listIFCfg[claimIdx].rewardGold + "", false);
        bool isClaimedAll = PlayerSave.Ins.claimedInviteFriendsCount >= listIFCfg.Count;
        bool canClaim = PlayerSave.Ins.invitedFriendsCount >= listIFCfg[claimIdx].friendNum;
        if (isClaimedAll)
        {
            btnClaim.onClick.RemoveAllListeners();
            btnClaim.interactable = false;
            return;
        }
        if (canClaim)
        {
            btnClaim.interactable = true;
            // Clearing first keeps repeated refreshes from stacking several claim handlers.
            btnClaim.onClick.RemoveAllListeners();
            btnClaim.onClick.AddListener(() =>
            {
                PlayerSave.Ins.claimedInviteFriendsCount++;
                PlayerSave.Ins.AddGold(listIFCfg[claimIdx].rewardGold);
                TopMenu.Ins.UpdateView();
                Controller.Ins.SchedulePlayerSave();
                SetSliderAndClaimInfo();

            });
        }
        else
        {
            btnClaim.interactable = false;
        }
    }

    void SetInviteTarget(Transform transform, Configurator.InviteFriendCfg inviteFriendCfg)
    {
        transform.FindDeepChild("FriendAmount").GetComponent<CText>().SetText(inviteFriendCfg.friendNum + "", false);
        transform.FindDeepChild("GoldReward").GetComponent<CText>().SetText(inviteFriendCfg.rewardGold + "", false);
    }
}
