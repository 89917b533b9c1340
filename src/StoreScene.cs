/*
 * Runs a four-tab shop screen for boosts, items, cash and gold. Selecting a tab shows its panel
 * and refills it from configuration and saved player state; clearing the tab hides the panel. Cash
 * and gold rows start store purchases through IAP, and the success callback credits the configured
 * amount, saves and refreshes the top menu. Item and boost rows open a confirm dialog. The "yes"
 * events registered in Start reach OnClickYesToBuyItem and OnClickYesToBuyBoost, which check gold,
 * update PlayerSave, save and redraw. While enabled, the screen shows a video icon, and Update
 * polls it to start a video ad that grants 50 gold.
 */
using UnityEngine;
using Xai;
using System.Collections.Generic;
using UnityEngine.UI;
public class StoreScene : MonoBehaviour {
	public Transform boostTop;
	public Transform boostContent;
	public Transform item;
	public Transform cash;
	public Transform gold;
	public Transform boostContainer;
	public Transform playerBoostContainer;

	public Toggle tabBoost;
	public Toggle tabItem;
	public Toggle tabCash;
	public Toggle tabGold;

    /// <summary>
    /// The order maps the button index given to OnClickBoostBuy to a boost kind, so index 2 means
    /// X2Dollar. It matches the child order that InitPlayerOwnBoosts assumes for
    /// playerBoostContainer.
    /// </summary>
    List<Constants.BoostItem> LIST_BOOST = new List<Constants.BoostItem>()
    {
        Constants.BoostItem.InfiniteBullet,
        Constants.BoostItem.NoReload,
        Constants.BoostItem.X2Dollar,
        Constants.BoostItem.X2Exp,
        Constants.BoostItem.Damage,
        Constants.BoostItem.FireRate
    };

    // Use this for initialization
    void Start () {
        // Purchase callbacks are installed before any panel is filled, so they are in place before
        // a cash or gold button can be pressed. The boost panel is filled here directly because
        // onValueChanged fires only when a toggle changes.
        InitIAP();
		//Init Boost menu
		InitBoosts();
		// Each tab listener rebuilds its panel on every selection, so counts, prices and owned
		// flags reflect the current saved state rather than the state at Start.
		tabBoost.onValueChanged.AddListener((bool bSelected) => {
			if (bSelected) {
				boostTop.gameObject.SetActive(true);
				boostContent.gameObject.SetActive(true);
				InitBoosts();
			} else {
				boostTop.gameObject.SetActive(false);
				boostContent.gameObject.SetActive(false);
			}
		});
        
		//Init item menu
		tabItem.onValueChanged.AddListener((bool bSelected) => {
			if (bSelected) {
				item.gameObject.SetActive(true);
				InitItems();
			} else {
				item.gameObject.SetActive(false);
			}
		});
        
		//Init cash menu
		tabCash.onValueChanged.AddListener((bool bSelected) => {
			if (bSelected) {
				cash.gameObject.SetActive(true);
				InitCash();
			} else {
				cash.gameObject.SetActive(false);
			}
		});

		//Init gold menu
		tabGold.onValueChanged.AddListener((bool bSelected) => {
			if (bSelected) {
				gold.gameObject.SetActive(true);
				InitGold();
			} else {
				gold.gameObject.SetActive(false);
			}
		});

		//EventManager event
		EventManager.registerIfNotRegister( Constants.ZCEvent.UI_Click_Yes_BuyBoost.ToString(), OnClickYesToBuyBoost);
		EventManager.registerIfNotRegister( Constants.ZCEvent.UI_Click_Yes_BuyItem.ToString(), OnClickYesToBuyItem);
	}

	public void InitIAP()
	{
		// The failure reason is ignored, and the error dialog is shown with empty text.
		IAP.Ins.setOnPurchasedFailed ((reason) => {
			GameUtils.Ins.ShowDialogChargeError(string.Empty);
		});
		
		IAP.Ins.setOnPurchasedSuccess((id) =>{
			InAppConfig product = Configurator.Ins.GetProductCfg(id);
			// The product kind is chosen by substring. "cash" is tested first, so an ID containing
			// both words credits dollars. An ID containing neither credits nothing but still
			// reaches the top-menu refresh below.
			if(product.storeAbstractID.Contains("cash")){
				MissionHandler.Ins.OnCompleteIAPPurchase();
				EventManager.fire(Constants.ZCEvent.OnChargedSuccess.ToString(), null, false);
				PlayerSave.Ins.AddDollar(product.amount);
                PlayerSave.Ins.Save();
			}else if(product.storeAbstractID.Contains("gold")){
				EventManager.fire(Constants.ZCEvent.OnChargedSuccess.ToString(), null, false);
				MissionHandler.Ins.OnCompleteIAPPurchase();
				PlayerSave.Ins.AddGold(product.amount);
                PlayerSave.Ins.Save();
            }
			TopMenu.Ins.UpdateView();					
		});
	}

	/// <summary>
	/// Init gold menu
	/// </summary>
	private void InitGold()
	{
		Debug.Log("+++ InitGold");

		// One row per child of GoldContainer. goldItem must have at least that many entries,
		// otherwise goldItem[i] throws.
		Transform goldContainer = Utils.FindDeepChild(gold, "GoldContainer");
		List<InAppConfig> goldItem = Configurator.Ins.GetListInappGold();

		for (int i = 0; i < goldContainer.childCount; i++) {

			InAppConfig info = goldItem[i];

			Utils.FindDeepChild(goldContainer.GetChild(i), "Amount").GetComponent<CText>().SetText(Utils.ToCommaSeperate(info.amount), false);
			// Clamps the sprite number, so row 0 uses gold_1 and rows 4 and beyond all use gold_5.
			int iconIndex = System.Math.Min(i + 1, 5);
			Utils.FindDeepChild(goldContainer.GetChild(i), "Icon").GetComponent<Image>().sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/gold_" + iconIndex, false);
			Utils.FindDeepChild(goldContainer.GetChild(i), "Price").GetComponent<CText>().SetText(ValvirelPurchase.instance.getI18nPrice(info.storeAbstractID), false);
            CText bonus = Utils.FindDeepChild(goldContainer.GetChild(i), "Bonus").GetComponent<CText>();
            // A positive bonus shows as "N%". Otherwise the bonus label's parent is hidden, which
            // removes the whole badge.
            if(info.bonus > 0)
            {
                bonus.gameObject.SetActive(true);
                bonus.SetText(info.bonus + "%", false);
            }
            else
            {
                bonus.transform.parent.gameObject.SetActive(false);
            }
		}

		// The second pass wires the buy buttons. Each row is renamed to its index, and the click
		// handler parses the name back to pick the product; for example, the third row is named
		// "2" and buys listProducts[2]. RemoveAllListeners keeps handlers from stacking when the
		// tab is selected again.
		for (var gIdx = 0; gIdx < goldContainer.childCount; gIdx++) {
			Transform trans = goldContainer.GetChild(gIdx);
			Button buy = trans.GetComponent<Button>();
			trans.name = gIdx + string.Empty;
			var listProducts = Configurator.Ins.GetListProductInapp("gold");
            buy.onClick.RemoveAllListeners();
			buy.onClick.AddListener((delegate() {
				InitBeforeBuyProduct(()=>{
					IAP.Ins.BuyProduct(listProducts[int.Parse(trans.name)].abstractProductID);
				});
			}));
		}
	}

	internal void ToStore(string storeName)
	{
		// Defers the tab switch to a later frame. Setting isOn triggers the matching Start
		// listener, which shows and fills that panel. Any other storeName changes nothing.
		Invoker.invokeLaterFrame(()=>{
			if(storeName == "gold")
				tabGold.isOn = true;
			else if(storeName == "cash")
				tabCash.isOn = true;
			else if(storeName == "boost")
				tabBoost.isOn = true;
			else if(storeName == "item")
				tabItem.isOn = true;
		});
	}

	/// <summary>
	/// Init cash menu
	/// </summary>
	private void InitCash()
	{
		Debug.Log("+++ InitCash");

		Transform cashContainer = Utils.FindDeepChild(cash, "CashContainer");
		List<InAppConfig> cashItem = Configurator.Ins.GetListInappCash();

		for (int i = 0; i < cashContainer.childCount; i++) {

			InAppConfig info = cashItem[i];

			Utils.FindDeepChild(cashContainer.GetChild(i), "Amount").GetComponent<CText>().SetText(Utils.ToCommaSeperate(info.amount), false);
			Utils.FindDeepChild(cashContainer.GetChild(i), "Price").GetComponent<CText>().SetText(ValvirelPurchase.instance.getI18nPrice(info.storeAbstractID), false);
			
			// Clamps the sprite number at 6. The first row loads its sprite from a different
			// folder than the rest.
			int iconIndex = System.Math.Min(i + 1, 6);
			if (iconIndex == 1) {
				Utils.FindDeepChild(cashContainer.GetChild(i), "Icon").GetComponent<Image>().sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/tien-" + iconIndex, false);
			} else {
				Utils.FindDeepChild(cashContainer.GetChild(i), "Icon").GetComponent<Image>().sprite = ResourceLoader.Ins.Load<Sprite>("UI/GiaoDienNap/tien-" + iconIndex, false);
			}
            CText bonus = Utils.FindDeepChild(cashContainer.GetChild(i), "Bonus").GetComponent<CText>();
            if(info.bonus > 0)
            {
                bonus.gameObject.SetActive(true);
				// Unlike the gold panel, the cash bonus text carries a leading "+".
				bonus.SetText("+" + info.bonus + "%", false);
            }
            else
            {
                bonus.transform.parent.gameObject.SetActive(false);
            }
		}

		for (var cIdx = 0; cIdx < cashContainer.childCount; cIdx++) {
			Transform trans = cashContainer.GetChild(cIdx);
			Button buy = trans.GetComponent<Button>();
			trans.name = cIdx + string.Empty;
			var listProducts = Configurator.Ins.GetListProductInapp("cash");
            buy.onClick.RemoveAllListeners();
			buy.onClick.AddListener((delegate() {
				InitBeforeBuyProduct(()=>{
					IAP.Ins.BuyProduct(listProducts[int.Parse(trans.name)].abstractProductID);
				});
			}));
		}
	}

	/// <summary>
	/// Runs the callback at once and synchronously. Every cash and gold buy click passes through
	/// here before IAP.Ins.BuyProduct.
	/// </summary>
	private void InitBeforeBuyProduct(System.Action OnSuccess){
		OnSuccess();
	}
	/// <summary>
	/// Init item menu
	/// </summary>
	private void InitItems()
	{
		//Set number of granade and medkit
		Utils.FindDeepChild(item, "GrenadeAmount").GetComponent<CText>().SetText("x " + PlayerSave.Ins.grenadeNum.ToString(), false);
		Utils.FindDeepChild(item, "MedKitAmount").GetComponent<CText>().SetText("x " + PlayerSave.Ins.medKitNum.ToString(), false);

		List<ItemInfo> itemInfo = Configurator.Ins.GetItemList();

		Transform itemContainer = Utils.FindDeepChild(item, "ItemContainer");
        // Iterates the configured items, not the container's children, so ItemContainer needs at
        // least itemInfo.Count children or GetChild throws.
        for (int i = 0; i < itemInfo.Count; i++) {
			ItemInfo info = itemInfo[i];

            // The ItemInfo is passed as actionPar and cast back in the callback, so the confirm
            // dialog receives the full item record.
            SetItemSelling(itemContainer.GetChild( i), info.name, info.amount, info.priceGold
				, info.bonus, info, (object itemObj) => {
					ItemInfo _info = itemObj as ItemInfo;

					DialogMan.Ins.CreateDialogConfirmBuy().SetInfo(_info);
				});
		}
	}

	/// <summary>
	/// Fills one shop row with icon, amount, plain integer price and optional bonus. The click
	/// handler passes actionPar to actionWhenClick. If the row has no Button, it is drawn but never
	/// clickable.
	/// </summary>
	private void SetItemSelling(Transform trans, Constants.Item itemName, int amount, int price, int bonus, object actionPar, System.Action<object> actionWhenClick)
	{
		string spriteName = Mapping.GetItemSpriteName(itemName);
		
		Sprite sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/" + spriteName , true);
		
		Utils.FindDeepChild(trans, "Icon").GetComponent<Image>().sprite = sprite;
		Utils.FindDeepChild(trans, "Amount").GetComponent<CText>().SetText("x " + amount, false);
		Utils.FindDeepChild(trans, "Price").GetComponent<CText>().SetText(string.Empty + price, true);
        if(bonus > 0)
        {
            Utils.FindDeepChild(trans, "Bonus").GetComponent<CText>().SetText("+" + bonus + "%", true);
        }
        else
        {
            Utils.FindDeepChild(trans, "Bonus").parent.gameObject.SetActive(false);
        }

		Button buy = trans.GetComponent<Button>();
        if (buy == null)
		{
			return;
		}

        // InitItems runs on each tab selection and after each purchase, so old handlers are
        // cleared to avoid repeated confirm dialogs.
        buy.onClick.RemoveAllListeners();
		buy.onClick.AddListener(() => {
			actionWhenClick( actionPar);
		});
	}

	/// <summary>
	/// Init boost menu
	/// </summary>
	private void InitBoosts()
	{
		// The owned-boost strip is refreshed before the shop rows.
		InitPlayerOwnBoosts();

		List<BoostItemInfo> listBoostItemInfo = Configurator.Ins.GetListBoostItemInfo();

		// Each child must carry a StoreBoost, and the config list needs at least childCount
		// entries.
		for (int i = 0; i < boostContainer.childCount; i++) {
			boostContainer.GetChild(i).GetComponent<StoreBoost>().SetBoost(listBoostItemInfo[i].name);
		}

	}

	/// <summary>
	/// After a boost purchase, only the owned strip and the top menu are redrawn; the shop rows are
	/// left as they are.
	/// </summary>
	private void OnBuyBoostSuccess ()
	{
		InitPlayerOwnBoosts();
		TopMenu.Ins.UpdateView();
	}

	/// <summary>
	/// Child positions are fixed: 0 infinite bullet, 1 no reload, 2 x2 dollar and 3 x2 exp are
	/// one-time flags, shown as an infinity icon when owned or a red "x 0" when not. Children 4 and
	/// 5 show the damage and fire-rate counts.
	/// </summary>
	private void InitPlayerOwnBoosts()
	{

		if(PlayerSave.Ins.infiniteBullet)
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(0), "Amount").gameObject.SetActive(false);
			Utils.FindDeepChild(playerBoostContainer.GetChild(0), "IconInf").gameObject.SetActive(true);
		}
		else
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(0), "IconInf").gameObject.SetActive(false);
			CText text = Utils.FindDeepChild(playerBoostContainer.GetChild(0), "Amount").GetComponent<CText>();
			text.gameObject.SetActive(true);
			text.SetText("x 0", false);
			// Red is applied only in the not-owned case. The owned case hides this text, so its
			// colour is not seen there.
			text.GetComponent<Text>().color = Color.red;
		}

		if(PlayerSave.Ins.noReload)
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(1), "Amount").gameObject.SetActive(false);
			Utils.FindDeepChild(playerBoostContainer.GetChild(1), "IconInf").gameObject.SetActive(true);
		}
		else
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(1), "IconInf").gameObject.SetActive(false);
			CText text = Utils.FindDeepChild(playerBoostContainer.GetChild(1), "Amount").GetComponent<CText>();
			text.gameObject.SetActive(true);
			text.SetText("x 0", false);
			text.GetComponent<Text>().color = Color.red;
		}

		if(PlayerSave.Ins.x2Dollar)
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(2), "Amount").gameObject.SetActive(false);
			Utils.FindDeepChild(playerBoostContainer.GetChild(2), "IconInf").gameObject.SetActive(true);
		}
		else
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(2), "IconInf").gameObject.SetActive(false);
			CText text = Utils.FindDeepChild(playerBoostContainer.GetChild(2), "Amount").GetComponent<CText>();
			text.gameObject.SetActive(true);
			text.SetText("x 0", false);
			text.GetComponent<Text>().color = Color.red;
		}

		if(PlayerSave.Ins.x2Exp)
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(3), "Amount").gameObject.SetActive(false);
			Utils.FindDeepChild(playerBoostContainer.GetChild(3), "IconInf").gameObject.SetActive(true);
		}
		else
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(3), "IconInf").gameObject.SetActive(false);
			CText text = Utils.FindDeepChild(playerBoostContainer.GetChild(3), "Amount").GetComponent<CText>();
			text.gameObject.SetActive(true);
			text.SetText("x 0", false);
			text.GetComponent<Text>().color = Color.red;
		}

		// Counted boosts always show their number, including "x 0", with no colour change.
		CText boostDmgAmount = Utils.FindDeepChild(playerBoostContainer.GetChild(4), "Amount").GetComponent<CText>();
		boostDmgAmount.SetText("x " + PlayerSave.Ins.boostDmgNum, false);

		CText boostFRateAmount = Utils.FindDeepChild(playerBoostContainer.GetChild(5), "Amount").GetComponent<CText>();
		boostFRateAmount.SetText("x " + PlayerSave.Ins.boostFRateNum, false);

	}

	private void OnDestroy ()
	{
		EventManager.removeListener( Constants.ZCEvent.UI_Click_Yes_BuyBoost.ToString(), OnClickYesToBuyBoost);
		EventManager.removeListener( Constants.ZCEvent.UI_Click_Yes_BuyItem.ToString(), OnClickYesToBuyItem);
	}

	/// <summary>
	/// Affordability is checked before any gold is taken. Only Grenade and Medkit change a count,
	/// for example 3 grenades plus an amount of 5 gives 8. The panel is then rebuilt so the "x N"
	/// labels update.
	/// </summary>
	void OnClickYesToBuyItem (object data)
	{
		ItemInfo item = data as ItemInfo;

        if (!PlayerSave.Ins.AffordableGold(item.priceGold))
        {
            GameUtils.Ins.ShowDialogInsufficientMoney(false);
            return;
        }
        
		PlayerSave.Ins.SubGold(item.priceGold);

        if (item.name == Constants.Item.Grenade)
        {
            PlayerSave.Ins.grenadeNum += item.amount;
        }
        else if (item.name == Constants.Item.Medkit)
        {
            PlayerSave.Ins.medKitNum += item.amount;
        }

		PlayerSave.Ins.Save();
		InitItems();
		TopMenu.Ins.UpdateView();
	}

	/// <summary>
	/// One-time boosts reject a repeat purchase with a dialog before gold is touched. Counted
	/// boosts add their amount, for example boostDmgNum 2 plus an amount of 3 gives 5.
	/// </summary>
	void OnClickYesToBuyBoost(object data)
	{
		BoostItemInfo boost = data as BoostItemInfo;

        if (!PlayerSave.Ins.AffordableGold(boost.goldPrice))
        {
            GameUtils.Ins.ShowDialogInsufficientMoney(false);
            return;
        }

        if (boost.name == Constants.BoostItem.Damage)
        {
            PlayerSave.Ins.boostDmgNum += boost.amount;
        }
        else if (boost.name == Constants.BoostItem.FireRate)
        {
            PlayerSave.Ins.boostFRateNum += boost.amount;
        }
        else if (boost.name == Constants.BoostItem.InfiniteBullet)
        {
            if (PlayerSave.Ins.infiniteBullet)
            {
                DialogMan.Ins.CreateOKDialog().SetText("You already own this item");
                return;
            }

            PlayerSave.Ins.infiniteBullet = true;
        }
        else if (boost.name == Constants.BoostItem.NoReload)
        {
            if (PlayerSave.Ins.noReload)
            {
                DialogMan.Ins.CreateOKDialog().SetText("You already own this item");
                return;
            }

            PlayerSave.Ins.noReload = true;
        }
        else if (boost.name == Constants.BoostItem.X2Dollar)
        {
            if (PlayerSave.Ins.x2Dollar)
            {
                DialogMan.Ins.CreateOKDialog().SetText("You already own this item");
                return;
            }

            PlayerSave.Ins.x2Dollar = true;
        }
        else if (boost.name == Constants.BoostItem.X2Exp)
        {
            if (PlayerSave.Ins.x2Exp)
            {
                DialogMan.Ins.CreateOKDialog().SetText("You already own this item");
                return;
            }

            PlayerSave.Ins.x2Exp = true;
        }

		// Gold is deducted only after every early return above, so refused purchases cost nothing.
		PlayerSave.Ins.SubGold(boost.goldPrice);
		PlayerSave.Ins.Save();
		OnBuyBoostSuccess();
	}

	/// <summary>
	/// The index selects from LIST_BOOST; an index outside 0 to 5 throws.
	/// </summary>
	public void OnClickBoostBuy(int index)
	{
		DialogMan.Ins.CreateDialogConfirmBuy().SetInfo(LIST_BOOST[index]);
	}

	public void Reset()
	{
        // Clears the saved player state and then persists the cleared state right away.
        PlayerSave.Ins.Reset();
		PlayerSave.Ins.Save();
	}

	/// <summary>
	/// Static flag that is true while this component is enabled. It is set in OnEnable and cleared
	/// in OnDisable so other code can read it.
	/// </summary>
	public static bool storeIcon = false;
	public void OnEnable()
	{
		AdVedioCallBack.Instance.DoDelay("17");
		Adunion4Unity.Instance.ShowVideoIcon("p25");
		storeIcon = true;
	}

	void Update()
	{
		// Polled every frame. When the check passes, the ad starts and VideoCallback_store is
		// registered as its reward callback.
		if (Adunion4Unity.Instance.CheckInVideoIconArea())
		{
			Adunion4Unity.Instance.ShowVideoAd("25");
			AdVedioCallBack.Instance.SetCallback(VideoCallback_store);
		}	
	}

	public void VideoCallback_store()
	{
		// Fixed reward, saved immediately and then shown in the top menu.
		PlayerSave.Ins.AddGold(50);
		Adunion4Unity.Instance.Toast("Congratulation! Get 50 gold !");
		PlayerSave.Ins.Save();
		TopMenu.Ins.UpdateView();
	}
	void OnDisable()
	{
		// Hides the icon shown in OnEnable, so it does not stay visible once the shop is disabled.
		Adunion4Unity.Instance.HiddenVideoIcon();
		storeIcon = false;
		
	}

}
