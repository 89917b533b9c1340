/*
 * Drives the pre-fight loadout screen. Each time the object is enabled it rebuilds the two weapon
 * slots, the six boost tiles, the item counts and the armor panel from PlayerSave and Configurator
 * data. Tapping a boost tile toggles its "Selected" child, or shows a plus button that opens the
 * store. On Fight, SetBoostInfo copies those Selected flags into Boosts before the fight event
 * fires. Armor upgrade spends gold and armor repair comes through a video-ad callback; both save
 * and call InitItem again so the panel shows the new state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


public class InventoryScene : MonoBehaviour {

	/// <summary>
	/// Searched by child name for GunImage, Name, Stars and Ammo. It shows the gun in equip slot 1,
	/// and slot2 shows the gun in slot 2.
	/// </summary>
	public Transform slot1;
	public Transform slot2;
	/// <summary>
	/// Children 0 to 5 must be, in this order, infinite bullet, no reload, x2 dollar, x2 exp,
	/// damage and fire rate. SetBoostInfo and InitItem find tiles by position, not by name.
	/// </summary>
	public Transform boostContainer;
	public Transform itemContainer;
	public Transform armorContainer;

	public Button btnChangeWeapon;
	public Button btnSwitchWeapon;
	public Button btnFight;

	public CText boostDesc;

	/// <summary>
	/// Reset to zero and recalculated on every InitItem pass.
	/// </summary>
	int repairDollar;
	/// <summary>
	/// Read by the upgrade button's listener when it is clicked, so it must hold the price set on
	/// the latest InitItem pass.
	/// </summary>
	int upgradeGold;

	/// <summary>
	/// These two listeners are added once here, while the other buttons are rewired on every
	/// OnEnable, so they have no RemoveAllListeners call.
	/// </summary>
	void Start ()
	{
		btnChangeWeapon.onClick.AddListener (()=>{
			EventManager.fire (Constants.ZCEvent.UI_Click_Inventory_Change.ToString());
		});

		btnFight.onClick.AddListener (()=>{

			// The Selected flags must reach Boosts before the fight event, so the fight uses the
			// tiles as they are at this moment.
			SetBoostInfo ();

			DialogMan.Ins.ShowWaiting(true, 10); // 10s - timeout


			// infiniteBulletName holds the enum name only while the infinite bullet tile is
			// selected, and a single space otherwise, so the choice is stored as 1 or 0 under
			// isinfiniteBullet.
			if(infiniteBulletName.Equals(Constants.BoostItem.InfiniteBullet.ToString())){
				PlayerPrefs.SetInt("isinfiniteBullet", 1);
			} else{
				PlayerPrefs.SetInt("isinfiniteBullet", 0);
			}

			// give short delay for above statement
			Invoker.invoke(delegate() {

				// reset boost fire rate
				if(Boosts.Ins.GetBoostFireRate() != 1) {
					// A fire-rate multiplier other than 1 spends one stored charge, and Mathf.Max
					// keeps the count at zero or above: 3 becomes 2, and 0 stays 0.
					PlayerSave.Ins.boostFRateNum = Mathf.Max(0, PlayerSave.Ins.boostFRateNum-1);
					Controller.Ins.SchedulePlayerSave ();
				}

				if( Boosts.Ins.GetBoostDmg() != 1 ) {
					PlayerSave.Ins.boostDmgNum = Mathf.Max(0, PlayerSave.Ins.boostDmgNum-1);
					Controller.Ins.SchedulePlayerSave ();
				}

				SoundPlayer.Ins.playSound(Constants.ZCSound.OnFight.ToString(),false, false);
				// The fight event fires one more second after the fight sound starts, about 1.1 s
				// after the click.
				Invoker.invoke(delegate() {
					EventManager.fire(Constants.ZCEvent.UI_Click_Fight.ToString());
				}, 1);
			}, 0.1f);
		});
	}

	/// <summary>
	/// Copies each tile's Selected visibility into Boosts, using the fixed child order of
	/// boostContainer. The GetComponent&lt;Image&gt;().gameObject steps resolve back to the same
	/// Selected object.
	/// </summary>
	private void SetBoostInfo() {

		// infinite bullet
		GameObject boostSelected = Utils.FindDeepChild (boostContainer.GetChild (0), "Selected").gameObject;
		Boosts.Ins.isInfinitedBullet = boostSelected.activeSelf;

		// no reloa
		boostSelected = Utils.FindDeepChild (boostContainer.GetChild (1), "Selected").GetComponent<Image> ().gameObject;
		Boosts.Ins.isNoReload = boostSelected.activeSelf;

		// x2 dollar
		boostSelected = Utils.FindDeepChild (boostContainer.GetChild (2), "Selected").GetComponent<Image> ().gameObject;
		Boosts.Ins.SetBoostDollar(boostSelected.activeSelf);

		// x2 exp
		boostSelected = Utils.FindDeepChild (boostContainer.GetChild (3), "Selected").GetComponent<Image> ().gameObject;
		Boosts.Ins.SetBoostExp(boostSelected.activeSelf);

		// x2 dmg
		boostSelected = Utils.FindDeepChild (boostContainer.GetChild (4), "Selected").GetComponent<Image> ().gameObject;
		Boosts.Ins.SetBoostDmg(boostSelected.activeSelf);

		// x2 fire rate
		boostSelected = Utils.FindDeepChild (boostContainer.GetChild (5), "Selected").GetComponent<Image> ().gameObject;
		Boosts.Ins.SetBoostFireRate(boostSelected.activeSelf);
	}
	
	/// <summary>
	/// The ammo text is built as curAmmo/maxAmmo. star must not exceed the number of children under
	/// Stars, because GetChild(i) runs for 0 to star-1; for example, star 3 lights children 0, 1
	/// and 2.
	/// </summary>
	private void SetSlotInfo(Transform slot, Constants.ZCGun gun, string name, int star, int curAmmo, int maxAmmo) {

		Utils.FindDeepChild (slot, "GunImage").GetComponent<Image> ().sprite = ResourceLoader.Ins.Load<Sprite> ("UI/WeaponInShop/" + Mapping.GetGunSprite (gun));
		Utils.FindDeepChild (slot, "Name").GetComponent<CText> ().SetText (name);

		Transform stars = Utils.FindDeepChild (slot, "Stars");
		// hide all by default
		foreach (Transform child in stars) {
			child.gameObject.SetActive (false);
		}

		// show level for weapon
		for (int i = 0; i < star; i++) {
			stars.GetChild (i).gameObject.SetActive (true);
		}


		Utils.FindDeepChild (slot, "Ammo").GetComponent<CText> ().SetText (curAmmo + "/" + maxAmmo);

	}

	/// <summary>
	/// Runs each time the panel becomes active. InitWeapon also calls it directly after a weapon
	/// switch to redraw everything.
	/// </summary>
	void OnEnable(){
		InitWeapon ();
		InitItem ();
	}

	/// <summary>
	/// A single space means the infinite bullet tile is not selected. OnClickBoost sets the enum
	/// name, and the Fight handler compares against that name.
	/// </summary>
	string infiniteBulletName = " ";
	/// <summary>
	/// The tile tapped last, so the next tap can hide that tile's plus button first.
	/// </summary>
	Transform touchedBoost;
	List<Constants.BoostItem> boostOrder = new List<Constants.BoostItem> {
		Constants.BoostItem.InfiniteBullet,
		Constants.BoostItem.NoReload,
		Constants.BoostItem.X2Dollar,
		Constants.BoostItem.X2Exp,
		Constants.BoostItem.Damage,
		Constants.BoostItem.FireRate
	};
 
	/// <summary>
	/// A selected tile is simply deselected. An unselected tile becomes selected only if the player
	/// owns that boost: a flag for the first four, a positive count for damage and fire rate. If
	/// the player doesn't own it, the tile's plus button is shown, and it fires the store event
	/// with "boost". The description text updates either way.
	/// </summary>
	void OnClickBoost(Transform tranBoost, Constants.BoostItem boostName) {

		// Hides the plus button of the tile tapped before, so it doesn't stay visible next to this
		// one.
		if(touchedBoost != null) {
			Utils.FindDeepChild(touchedBoost,"btnPlus").gameObject.SetActive(false);
		}

		touchedBoost = tranBoost;
		boostDesc.SetText(Configurator.Ins.GetBoostItemInfo(boostName).description, true);

		GameObject boostSelected = Utils.FindDeepChild (tranBoost, "Selected").gameObject;
		bool isSelected = true;
		if (!boostSelected.activeSelf) {
			isSelected = false;
		}

		// The deselect path returns early and leaves this tile's plus button untouched. For the
		// infinite bullet tile it also clears the name checked on Fight.
		if (isSelected) {
			boostSelected.SetActive(false);

			if( boostName == Constants.BoostItem.InfiniteBullet) {
				infiniteBulletName = " ";
			}
			return;
		}

		bool showPlus = false;
		
		if(boostName == Constants.BoostItem.InfiniteBullet) {
			if (PlayerSave.Ins.infiniteBullet) {
				boostSelected.SetActive(true);
				infiniteBulletName = boostName.ToString();
			}else {
				showPlus = true;
			}
		} else if(boostName == Constants.BoostItem.NoReload) {
			if (PlayerSave.Ins.noReload) {
				boostSelected.SetActive(true);
			}else {
				showPlus = true;
			}
		} else if(boostName == Constants.BoostItem.X2Dollar) {
			if (PlayerSave.Ins.x2Dollar) {
				boostSelected.SetActive(true);
			} else {
				showPlus = true;
			}
		} else if(boostName == Constants.BoostItem.X2Exp) {
			if (PlayerSave.Ins.x2Exp) {
				boostSelected.SetActive(true);
			}else {
				showPlus = true;
			}
		} else if(boostName == Constants.BoostItem.Damage) {
			if (PlayerSave.Ins.boostDmgNum >0) {
				boostSelected.SetActive(true);
			}else {
				showPlus = true;
			}
		} else if(boostName == Constants.BoostItem.FireRate) {
			if (PlayerSave.Ins.boostFRateNum > 0) {
				boostSelected.SetActive(true);
			}else {
				showPlus = true;
			}
		}  


		// Listeners are cleared before adding, so repeated taps don't stack store handlers on one
		// button.
		Button btn = Utils.FindDeepChild (tranBoost, "btnPlus").GetComponent<Button> ();
		btn.gameObject.SetActive(showPlus);
		btn.onClick.RemoveAllListeners ();
		btn.onClick.AddListener(()=>{
			EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "boost");
		});



	}

	/// <summary>
	/// Passes -1 for an owned flag boost, which shows the Infinite icon, and 0 for one not owned.
	/// Damage and fire rate pass their stored charge counts. It runs on OnEnable and again after
	/// every armor change.
	/// </summary>
	private void InitItem() {

		// infinite bullet
		SetBoostAmountAndAction (boostContainer.GetChild (0), PlayerSave.Ins.infiniteBullet ? -1 : 0, (Transform boostTrans)=>{
			OnClickBoost(boostTrans, Constants.BoostItem.InfiniteBullet);
		});

		// no reloa
		SetBoostAmountAndAction (boostContainer.GetChild (1), PlayerSave.Ins.noReload ? -1 : 0, (Transform boostTrans)=>{
			OnClickBoost(boostTrans, Constants.BoostItem.NoReload);
		});

		// x2 dollar
		SetBoostAmountAndAction (boostContainer.GetChild (2), PlayerSave.Ins.x2Dollar ? -1 : 0, (Transform boostTrans)=>{
			OnClickBoost(boostTrans, Constants.BoostItem.X2Dollar);
		});

		// x2 exp
		SetBoostAmountAndAction (boostContainer.GetChild (3),PlayerSave.Ins.x2Exp ? -1 : 0, (Transform boostTrans)=>{
			OnClickBoost(boostTrans, Constants.BoostItem.X2Exp);
		});

		// x2 damage
		SetBoostAmountAndAction (boostContainer.GetChild (4),PlayerSave.Ins.boostDmgNum, (Transform boostTrans)=>{
			OnClickBoost(boostTrans, Constants.BoostItem.Damage);
		});

		// x2 fire rate
		SetBoostAmountAndAction (boostContainer.GetChild (5),PlayerSave.Ins.boostFRateNum, (Transform boostTrans)=>{
			OnClickBoost(boostTrans, Constants.BoostItem.FireRate);
		});



		// Child 0 shows grenades and child 1 med kits. Both plus buttons open the store with
		// "item".
		SetItem (itemContainer.GetChild (0), PlayerSave.Ins.grenadeNum);
		SetItem (itemContainer.GetChild (1), PlayerSave.Ins.medKitNum);

		repairDollar = 0;
		upgradeGold = 0;
		List<ArmorConfig> lstArmorCfg = Configurator.Ins.GetListArmorCfg ();
		// armorLevelNum counts from 1: level N reads config index N-1, and the next level is index
		// N, so a level equal to Count has no upgrade. With 5 configs, level 5 reads index 4 and
		// hides Upgrade.
		bool isMaxArmor = (PlayerSave.Ins.armorLevelNum == lstArmorCfg.Count);
		Button btnUpgrade = Utils.FindDeepChild (armorContainer, "btnUpgrade").GetComponent<Button> ();
        
		// Shown again here because an earlier pass at the top level may have hidden it.
		btnUpgrade.gameObject.SetActive(true);
		Button btnRepair = Utils.FindDeepChild(armorContainer,"btnRepair").GetComponent<Button>();
		btnRepair.gameObject.SetActive(true);

		Adunion4Unity.Instance.PrintChild(btnRepair.transform);
		// The repair button is relabelled as a free, video-based repair, and its price icon is
		// hidden.
		btnRepair.gameObject.GetComponentInChildren<Text>().text = "Repair Free";
		Utils.FindDeepChild(btnRepair.transform, "Icon").GetComponent<Image>().enabled  = false;
		Utils.FindDeepChild(btnRepair.transform, "PriceRepair").GetComponent<CText>().SetText("Video", true);

		ArmorConfig currCfg = Configurator.Ins.GetListArmorCfg()[PlayerSave.Ins.armorLevelNum-1];
		Utils.FindDeepChild (armorContainer, "Level").GetComponent<CText> ().SetText ("Level {0}", PlayerSave.Ins.armorLevelNum.ToString());
		Utils.FindDeepChild (armorContainer, "HP").GetComponent<CText> ().SetText (PlayerSave.Ins.armorRemainHP + "/" + currCfg.hp);

		if ( isMaxArmor ) {
			btnUpgrade.gameObject.SetActive(false);
		}else {
			// The upgrade price comes from the next level's config.
			ArmorConfig upgradeArmor = Configurator.Ins.GetListArmorCfg()[PlayerSave.Ins.armorLevelNum];
			Utils.FindDeepChild (btnUpgrade.transform, "Price").GetComponent<CText> ().SetText (upgradeArmor.upgradeGold + string.Empty);
			upgradeGold = (int)upgradeArmor.upgradeGold;


			// Cleared first, so each pass leaves exactly one upgrade handler.
			btnUpgrade.onClick.RemoveAllListeners ();
			Debug.Log("+++ RemoveAllListeners" );

			btnUpgrade.onClick.AddListener(()=>{
				OnClickUpgradeArmor(upgradeGold);
			});

		}

		// The cost scales with the share of HP missing. With repairDollar 100 and 30 of 120 HP
		// left, the cost is 100 * (1 - 0.25) = 75.
		repairDollar = (int)(currCfg.repairDollar * (1-(float)PlayerSave.Ins.armorRemainHP / (float)currCfg.hp));

		btnRepair.onClick.RemoveAllListeners ();

		// Requests a video ad and registers VideoCallBack_Repair as the ad callback.
		btnRepair.onClick.AddListener(()=>{
			Adunion4Unity.Instance.ShowVideoAd("24");
			AdVedioCallBack.Instance.SetCallback(VideoCallBack_Repair);
		});



	}

	/// <summary>
	/// Restores armor to full HP for its current level, then saves and redraws this panel and the
	/// top menu.
	/// </summary>
	public void VideoCallBack_Repair() {
		PlayerSave.Ins.armorRemainHP = Configurator.Ins.GetListArmorCfg()[PlayerSave.Ins.armorLevelNum-1].hp;
		PlayerSave.Ins.Save();
		InitItem();
		
		TopMenu.Ins.UpdateView();
	}

	/// <summary>
	/// Gold equal to the price is enough. On success the gold is taken, the level rises by one and
	/// HP is set to the new level's full value before saving and redrawing. Otherwise the
	/// insufficient-money dialog opens with false.
	/// </summary>
	private void OnClickUpgradeArmor(int upgradeGold) {
		Debug.Log("+++ OnClickUpgradeArmor1,upgradeGold:" + upgradeGold);
		if( PlayerSave.Ins.gold >= upgradeGold ) {
			Debug.Log("+++ OnClickUpgradeArmor2");
			PlayerSave.Ins.SubGold( upgradeGold );
			PlayerSave.Ins.armorLevelNum++;
			PlayerSave.Ins.armorRemainHP = Configurator.Ins.GetListArmorCfg()[PlayerSave.Ins.armorLevelNum-1].hp;
			PlayerSave.Ins.Save();
			InitItem();
			
			TopMenu.Ins.UpdateView();
		} else {
			GameUtils.Ins.ShowDialogInsufficientMoney(false);
		}
	}
	
	private void OnClickRepairArmor(int repairDollar) {
		if( repairDollar == 0 ) {
			return;
		}
		
		if( PlayerSave.Ins.AffordableDollar(repairDollar) ) {
			PlayerSave.Ins.SubDollar( repairDollar );
			PlayerSave.Ins.armorRemainHP = Configurator.Ins.GetListArmorCfg()[PlayerSave.Ins.armorLevelNum-1].hp;
			PlayerSave.Ins.Save();
			InitItem();
			
			TopMenu.Ins.UpdateView();
		} else {
			GameUtils.Ins.ShowDialogInsufficientMoney(true);
		}
	}

	/// <summary>
	/// Shows the count as "x N" and rewires the item's plus button to open the store on the item
	/// page.
	/// </summary>
	private void SetItem(Transform itemContainer, int amout) {
		Utils.FindDeepChild (itemContainer, "Amount").GetComponent<CText> ().SetText ("x " + amout);

		Button btnPlus = Utils.FindDeepChild (itemContainer, "btnPlus").GetComponent<Button> ();
		btnPlus.onClick.RemoveAllListeners ();
		btnPlus.onClick.AddListener(()=>{
			EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "item");
		});

	}
 
	/// <summary>
	/// An amount of -1 shows only the Infinite icon. Any other value shows "x amount". The tile's
	/// own Button, if it has one, is rewired to pass the tile transform back to the handler.
	/// </summary>
	private void SetBoostAmountAndAction(Transform boostTranform, int amount, Action<Transform> OnBoostClick) {

		CText txtAmount = Utils.FindDeepChild(boostTranform, "Amount").GetComponent<CText>();
	
		Image infinite = Utils.FindDeepChild(boostTranform, "Infinite").GetComponent<Image>();
		Button btnBoost = boostTranform.GetComponent<Button>();
		if (btnBoost != null){
			btnBoost.onClick.RemoveAllListeners();
			btnBoost.onClick.AddListener(()=>{
				OnBoostClick(boostTranform);
			});
		}
		// Both indicators are hidden first, so only the one chosen below stays visible.
		txtAmount.gameObject.SetActive(false);
		infinite.gameObject.SetActive(false);
		if( amount == -1){
			infinite.gameObject.SetActive(true);
			return;
		}
	
		txtAmount.gameObject.SetActive(true);
		txtAmount.SetText("x " + amount);

		// A count of zero is shown in red.
		if(amount == 0) {
			txtAmount.GetComponent<Text>().color = Color.red;
		}


	}

	/// <summary>
	/// Slot 1 is always filled. Slot 2 and the switch button are set up only when a save exists for
	/// the second gun.
	/// </summary>
	private void InitWeapon()
	{
		Constants.ZCGun slot1Gun = PlayerSave.Ins.GetGunAtSlot(1);
		GunSave slot1Save = PlayerSave.Ins.GetGunSave(slot1Gun);
		GunConfigurator slot1Config = Configurator.Ins.GetGunConfig(slot1Gun);
		SetSlotInfo (slot1, slot1Gun, Mapping.GetGunName (slot1Gun), slot1Save.currentStarIdx, slot1Config.clipSize, slot1Save.currentBullet);

		Constants.ZCGun slot2Gun = PlayerSave.Ins.GetGunAtSlot(2);
		GunSave slot2Save = PlayerSave.Ins.GetGunSave(slot2Gun);
		GunConfigurator slot2Config = Configurator.Ins.GetGunConfig(slot2Gun);
		if (slot2Save != null) SetSlotInfo (slot2, slot2Gun, Mapping.GetGunName (slot2Gun), slot2Save.currentStarIdx, slot2Config.clipSize, slot2Save.currentBullet);

		btnSwitchWeapon.gameObject.SetActive (true);
		btnSwitchWeapon.onClick.RemoveAllListeners ();
		if (slot2Save != null) {
			btnSwitchWeapon.onClick.AddListener (()=>{
				// Swaps the two guns' equipSlot values, saves, and calls OnEnable, so both slots
				// redraw from the new order.
				slot1Save.equipSlot = 2;
				slot2Save.equipSlot = 1;
				PlayerSave.Ins.Save();
				OnEnable();
			});
		} else {
			btnSwitchWeapon.gameObject.SetActive(false);
		}
	}
}
