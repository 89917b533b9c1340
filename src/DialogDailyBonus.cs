using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The 7-day login bonus table; today is the login streak's day. Claim pays that day's reward
/// once per day (the day of the claim is kept in PlayerPrefs) and closes the dialog.
/// </summary>
public class DialogDailyBonus : MonoBehaviour
{
    const string CLAIMED_DAY_KEY = "DailyBonusClaimedDay";

    /// <summary>
    /// One child per day, each with Day, Icon, Amount and Today under it.
    /// </summary>
    public Transform days;
    public Button btnClaim;
    public Button btnClose;

    void Start()
    {
        var cfgList = Configurator.Ins.GetDailyBonusCfg();
        int today = Mathf.Min(Mathf.Max(PlayerSave.Ins.loginStreak, 1), cfgList.Count);
        for (int i = 0; i < days.childCount && i < cfgList.Count; i++)
        {
            Configurator.DailyBonusCfg cfg = cfgList[i] as Configurator.DailyBonusCfg;
            Transform day = days.GetChild(i);
            Utils.FindDeepChild(day, "Day").GetComponent<CText>().SetText("Day {0}", (i + 1) + string.Empty);
            Utils.FindDeepChild(day, "Amount").GetComponent<CText>().SetText(cfg.amount + string.Empty, false);
            Utils.FindDeepChild(day, "Icon").GetComponent<Image>().sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/" + Mapping.GetItemSpriteName(cfg.rewardItem.itemType, cfg.rewardItem.subType));
            Utils.FindDeepChild(day, "Today").gameObject.SetActive(i + 1 == today);
        }

        btnClaim.interactable = PlayerPrefs.GetInt(CLAIMED_DAY_KEY, -1) != Utils.GetCurrentDayOfYear();
        btnClaim.onClick.AddListener(() => {
            if (PlayerPrefs.GetInt(CLAIMED_DAY_KEY, -1) == Utils.GetCurrentDayOfYear())
            {
                return;
            }
            Configurator.DailyBonusCfg cfg = cfgList[today - 1] as Configurator.DailyBonusCfg;
            Utils.AddItemForPlayer(cfg.rewardItem.itemType, cfg.rewardItem.subType, cfg.amount);
            PlayerPrefs.SetInt(CLAIMED_DAY_KEY, Utils.GetCurrentDayOfYear());
            PlayerSave.Ins.Save();
            TopMenu.Ins.UpdateView();
            Destroy(gameObject);
        });
        btnClose.onClick.AddListener(() => {
            Destroy(gameObject);
        });
    }
}
