/*
 * Wires the top-bar buttons to game events, store navigation and a free-gold offer, and shows
 * gold, dollar and rank from PlayerSave with animated counters. The latest TopMenu to wake becomes
 * Ins.
 */
using UnityEngine.UI;
using UnityEngine;

public class TopMenu : MonoBehaviour
{
    public CText txtDollar;
    public CText txtGold;
    public CText txtRank;
    public Button btnBack;
    public Button btnSetting;
    public Button btnFreeGold;
    public Button btnRank;
    public Button btnPlusDollar;
    public Button btnPlusGold;
    private static TopMenu ins;
    private int previousGold = 0;
    private int previousDollar = 0;
    public static TopMenu Ins { get { return ins; } }

    void Awake()
	{
        ins = GetComponent<TopMenu>();

        btnBack.onClick.AddListener(()=> {
            EventManager.fire(Constants.ZCEvent.UI_Click_TopMenuBack.ToString(), null);
        });
        btnSetting.onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.OnPressSetting.ToString(), null);

        });
        btnFreeGold.onClick.AddListener(() => {
            DialogMan.Ins.ShowWaiting(true, 10);
            // The waiting indicator stays up until the Tapjoy callback, which hides it and passes
            // any error to GameUtils.
            TapjoyHandler.Ins.OnUserTapFreeGold((Constants.Error error)=>{
                DialogMan.Ins.ShowWaiting(false, 10);
                GameUtils.Ins.HandleTapjoyCallBack(error);
            });
        });
        btnPlusDollar.onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "cash");
        });
        btnPlusGold.onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "gold");
        });

        // Each menu registers a new lambda; every one of them updates the current menu's button.
        EventManager.registerIfNotRegister(Constants.ZCEvent.RewardVideoAvailable.ToString(), (object available) =>
        {
            ins.btnFreeGold.interactable = (bool)available;
        });

        // The free-gold button starts hidden; the availability event only changes whether it can
        // be clicked.
        btnFreeGold.gameObject.SetActive(false);
	}

    public void UpdateView()
	{
        // Counters animate only when a value changed. Previous values start at 0, so the first
        // call with 250 gold calls Fx.SetValue(txtGold, 250, 1, 0, true).
        if (previousGold != PlayerSave.Ins.gold)
            Fx.SetValue(txtGold, (int)PlayerSave.Ins.gold, 1, previousGold, true);
        if (previousDollar != PlayerSave.Ins.dollar)
            Fx.SetValue(txtDollar, (int)PlayerSave.Ins.dollar, 1, previousDollar, true);
        txtRank.SetText(new LanString("Rank {0}",new string[] { PlayerSave.Ins.GetRank()+"" }),true);

		// Stored after drawing so the next call animates from the values now shown.
		previousDollar = (int)PlayerSave.Ins.dollar;
		previousGold = (int)PlayerSave.Ins.gold;
	}

    void Start()
    {
        UpdateView();
    }
}
