/*
 * Runs the weapon shop screen. Start builds one selectable row per gun config, finds the UI
 * widgets by child name and shows the default gun. OnClickGun is the single refresh point: row
 * clicks, purchases, upgrades, video rewards and equip changes all end by calling it. It rewrites
 * the stat sliders, texts, 3D preview and the two action buttons, whose closures are bound to the
 * config and costs of that moment. Start and OnDestroy pair the row-click event, while OnEnable
 * and OnDisable pair the equip-dialog subscription and the static flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponShopScene : MonoBehaviour
{

    /// <summary>
    /// The gun displayed first. Later selections overwrite it, and the buy, upgrade, equip and
    /// video callbacks all act on whatever it holds when they run.
    /// </summary>
    Constants.ZCGun selectedGun = Constants.ZCGun.Glock;
    /// <summary>
    /// Per-stat maxima over every gun at its highest upgrade. Start fills it once, and
    /// GetGunPercent divides by it.
    /// </summary>
    private GunTechnicalProperties maxGunProp;
    /// <summary>
    /// Indexes both listGunInShop and the config list. Both are built from GetListGunConfig in the
    /// same order, so one index addresses the same gun in each.
    /// </summary>
    private int selectedGunIdx = 0;
    private List<GunInShop> listGunInShop;
    List<Slider> listSlider = new List<Slider>();
    CText txtGunName;
    CText txtGunAmmo;
    CText txtGunDesc;
    CText txtStarNum;
    Button btnBuyAmmo;
    BtnEquip btnEquip;
    BtnEquip btnUpgrade;
    GameObject curViewGun;
    /// <summary>
    /// Id of the endless auto-rotation tween, kept so a drag can cancel it.
    /// </summary>
    int gunRotationAnimID;
    public static bool weaponIcon;
    int videoFlag;
    public Transform scanningLight;
    public Transform viewingWeaponContainer;

    private void Start()
    {
        Debug.Log("+++ WeaponScene");
        listGunInShop = new List<GunInShop>();
        List<GunConfigurator> cfgs = Configurator.Ins.GetListGunConfig();
        Transform parentContent = Utils.FindDeepChild(transform, "BottomGunContent");
        // Each row receives its list index i, which is the value OnClickGunInShop casts back to an
        // int and uses as an index.
        for (int i = 0; i < cfgs.Count; ++i)
        {
            GunInShop gis = (Instantiate(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.GunInShop.ToString())) as GameObject).GetComponent<GunInShop>();
            GunSave save = PlayerSave.Ins.GetGunSave(cfgs[i].gunName);
            Sprite gunSprite = ResourceLoader.Ins.Load<Sprite>("UI/WeaponInShop/" + Mapping.GetGunSprite((cfgs[i].gunName)), true);
            // A gun counts as owned when a save exists, and as equipped only when that save exists
            // and its equipped flag is set.
            gis.SetInfo(Mapping.GetGunName(cfgs[i].gunName), gunSprite, i, save != null, (save != null) && save.equipped);
            gis.transform.SetParent(parentContent);
            gis.transform.localPosition = Vector3.zero;
            gis.transform.localScale = Vector3.one;
            listGunInShop.Add(gis);
        }
        listGunInShop[selectedGunIdx].SetSelected(true);
        listSlider = new List<Slider>();
        // Sliders are taken in child order under GunTech. OnClickGun indexes them by the
        // GunTechnicalProperties.Info values, so the child order must follow that enum.
        foreach (Transform t in Utils.FindDeepChild(transform, "GunTech"))
        {
            listSlider.Add(t.GetComponent<Slider>());
        }

        // Must be computed before OnClickGun below, because every slider value is a ratio against
        // these maxima.
        maxGunProp = GetMaxGunProp(Configurator.Ins.GetListGunConfig());

        txtGunName = Utils.FindDeepChild(transform, "GunName").GetComponent<CText>();
        txtStarNum = Utils.FindDeepChild(transform, "StarNum").GetComponent<CText>();
        txtGunDesc = Utils.FindDeepChild(transform, "GunDesc").GetComponent<CText>();
        txtGunAmmo = Utils.FindDeepChild(transform, "GunAmmo").GetComponent<CText>();
        btnBuyAmmo = Utils.FindDeepChild(transform, "btnBuyAmmo").GetComponent<Button>();
        btnBuyAmmo.onClick.AddListener(OnClickBuyAmmo);

        Adunion4Unity.Instance.PrintChild(btnBuyAmmo.transform);
        Utils.FindDeepChild(btnBuyAmmo.transform, "MoneyIcon").GetComponent<Image>().enabled = false;
        Utils.FindDeepChild(btnBuyAmmo.transform, "TextBullets").GetComponent<CText>().SetText("Bullets↑", true);

        btnEquip = Utils.FindDeepChild(transform, "btnEquip").GetComponent<BtnEquip>();
        btnUpgrade = Utils.FindDeepChild(transform, "btnUpgrade").GetComponent<BtnEquip>();

        // The register-if-absent call keeps a re-run of Start from adding a second handler.
        // OnDestroy removes it.
        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_GunInShop.ToString(), OnClickGunInShop);

        // Relies on maxGunProp, the sliders, the texts and the buttons found above, so it has to
        // stay after them.
        OnClickGun(selectedGun);
        AutoRotationViewingWeapon();

        // While dragging, the looping tween and any pending restart are cancelled and the model
        // turns by -offset.x degrees. Each drag reschedules the restart, so auto-rotation resumes
        // one second after the last drag event.
        Utils.FindDeepChild(transform, "GunRotationInput").GetComponent<Dragable>().SetActionOnDrag((offset) =>
        {
            LeanTween.cancel(gunRotationAnimID);
            CancelInvoke("AutoRotationViewingWeapon");
            viewingWeaponContainer.Rotate(Vector3.up, -offset.x);
            Invoke("AutoRotationViewingWeapon", 1f);
        });

        // Loops forever (loop count -1), sliding the light to local x -2400 over 8 seconds on each
        // pass.
        LeanTween.moveLocalX(scanningLight.gameObject, -2400, 8).setLoopCount(-1);
    }

    private void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.UI_Click_GunInShop.ToString(), OnClickGunInShop);
    }

    private void OnClickGunInShop(object gunIdx)
    {
        List<GunConfigurator> cfgs = Configurator.Ins.GetListGunConfig();

        listGunInShop[selectedGunIdx].SetSelected(false);

        // The event payload is the row index given in SetInfo, and it indexes both the rows and
        // the configs.
        selectedGunIdx = (int)gunIdx;
        listGunInShop[selectedGunIdx].SetSelected(true);

        selectedGun = cfgs[(int)gunIdx].gunName;
        OnClickGun(selectedGun);

        SoundPlayer.Ins.playSound(Constants.ZCSound.ChooseWeapon.ToString());
    }

    /// <summary>
    /// One full turn every 10 seconds, repeated without end. The tween id is stored so the drag
    /// handler can cancel it.
    /// </summary>
    void AutoRotationViewingWeapon()
    {
        gunRotationAnimID = LeanTween.rotateAroundLocal(viewingWeaponContainer.gameObject, Vector3.up, 360, 10).setLoopCount(-1).id;
    }

    /// <summary>
    /// Only shows the ad. Ammo is added later, in VideoCallback_Bullet, when the ad callback fires.
    /// </summary>
    void OnClickBuyAmmo()
    {
        //++ SHOW VIDEO ++
        Adunion4Unity.Instance.ShowVideoAd("27");
        AdVedioCallBack.Instance.SetCallback(VideoCallback_Bullet);
    }

    /// <summary>
    /// Rebuilds the whole detail view for one gun from its config and, if owned, its save. It is
    /// also called for non-selected guns by SetAllGunStatus, which relies on its row-status update.
    /// </summary>
    void OnClickGun(Constants.ZCGun gunName)
    {
        GunConfigurator gunCfg = Configurator.Ins.GetGunConfig(gunName);
        GunSave gunSave = PlayerSave.Ins.GetGunSave(gunName);

        // Only the row whose display name matches is refreshed, and the loop stops at the first
        // match.
        foreach (GunInShop g in listGunInShop)
        {
            if (g.GetGunName() == Mapping.GetGunName(gunName))
            {
                g.SetStatus(gunSave != null, (gunSave == null) ? false : gunSave.equipped);
                break;
            }
        }

        string gunNameStr = gunName.ToString();
        int clipSize = gunCfg.clipSize;
        // Unowned guns show the config's maxBullet, while owned guns show the bullets stored in
        // the save.
        int curBullet = gunCfg.maxBullet;
        GunTechnicalProperties gunPercent;
        if (gunSave != null)
        {
            curBullet = gunSave.currentBullet;
            // Owned guns show stats at their current star index, and unowned guns show stats at
            // star 0.
            gunPercent = GetGunPercent(gunName, gunSave.currentStarIdx, maxGunProp);
        }
        else
        {
            gunPercent = GetGunPercent(gunName, 0, maxGunProp);
        }

        listSlider[(int)GunTechnicalProperties.Info.Damage].value = gunPercent.dmg;
        listSlider[(int)GunTechnicalProperties.Info.Accurate].value = gunPercent.acc;
        listSlider[(int)GunTechnicalProperties.Info.FireRate].value = gunPercent.fRate;
        listSlider[(int)GunTechnicalProperties.Info.Recoil].value = gunPercent.reCoil;
        listSlider[(int)GunTechnicalProperties.Info.ReloadTime].value = gunPercent.reloadTime;

        txtGunName.SetText(gunNameStr, false);
        if (gunSave == null)
        {
            txtStarNum.SetText("x 0", false);
        }
        else
        {
            // The star index is zero-based, so currentStarIdx 0 displays "x 1", whereas an unowned
            // gun shows "x 0".
            txtStarNum.SetText("x " + (gunSave.currentStarIdx + 1), false);
        }
        txtGunDesc.SetText(gunCfg.description, true);
        txtGunAmmo.SetText(clipSize + "/" + curBullet, false);
        // Buying ammo by video is only offered for owned guns, because VideoCallback_Bullet writes
        // into the gun's save.
        if (gunSave == null)
        {
            btnBuyAmmo.gameObject.SetActive(false);
        }
        else
        {
            btnBuyAmmo.gameObject.SetActive(true);
            btnBuyAmmo.transform.Find("CText").GetComponent<CText>().SetText("Video", false);
        }

        // Removes the previous preview. The first call has no child, so it skips this step.
        if (viewingWeaponContainer.childCount > 0)
        {
            Destroy(curViewGun);
        }

        GameObject viewGun = Instantiate(ResourceLoader.Ins.Load<GameObject>("WeaponInShop/" + Mapping.GetGunSprite(selectedGun), true));
        viewGun.transform.SetParent(viewingWeaponContainer);
        viewGun.transform.localPosition = Vector3.zero;
        viewGun.transform.localScale = Vector3.one;
        viewGun.transform.localRotation = Quaternion.Euler(0, 90, 0);
        viewGun.GetComponentInChildren<Renderer>().sortingLayerName = "Default";
        viewGun.GetComponentInChildren<Renderer>().sortingOrder = 1;

        curViewGun = viewGun;

        btnUpgrade.gameObject.SetActive(true);
        // Both actions are cleared first so that a closure left over from the previously shown gun
        // cannot fire in a branch that sets no new action.
        btnEquip.SetAction(null);
        btnUpgrade.SetAction(null);
        if (gunSave == null)
        {
            // With enough rank, the gun can be bought for dollars and the upgrade button is
            // hidden. Below the rank, the equip button shows the lock and the upgrade button
            // becomes a buy-now button priced in gold.
            if (PlayerSave.Ins.GetRank() >= gunCfg.rankRequire)
            {
                btnEquip.SetBuy(gunCfg.buyDollar);
                btnEquip.SetAction(() => { OnClickBuy(true, gunCfg); });
                btnUpgrade.gameObject.SetActive(false);
            }
            else
            {
                btnEquip.SetLock(gunCfg.rankRequire);
                btnUpgrade.SetBuyNow(gunCfg.buyNowGold);
                btnUpgrade.SetAction(() => { OnClickBuy(false, gunCfg); });
            }
        }
        else
        {
            // An equipped gun's equip button shows a video icon. An owned but unequipped gun opens
            // the equip dialog, whose result comes back through SetAllGunStatus.
            if (gunSave.equipped)
            {
                btnEquip.SetEquipped();
                btnEquip.SetAction(() => { Adunion4Unity.Instance.ShowVideoIcon("p28"); });
            }
            else
            {
                btnEquip.SetEquip();
                btnEquip.SetAction(() => { DialogMan.Ins.CreateDialogEquipWeapon().SetAboutToEquipGunName(selectedGun); });
            }

            // When currentStarIdx has reached GetMaxStarNum, no upgrade is offered. Otherwise the
            // next cost is upgradeProperties at the current index, so star index 2 reads
            // upgradeProperties[2].
            if (gunSave.currentStarIdx >= gunCfg.GetMaxStarNum())
            {
                btnUpgrade.SetMax();
            }
            else
            {
                // The cost is captured when the view is built, and the closure passes that value
                // to OnClickUpgrade.
                long upgradeDollarCost = gunCfg.upgradeProperties[gunSave.currentStarIdx].upgradeDollar;
                btnUpgrade.SetUpgrade(upgradeDollarCost);
                btnUpgrade.SetAction(() => { OnClickUpgrade(upgradeDollarCost); });
            }
        }

    }

    /// <summary>
    /// The dollar path charges buyDollar when affordable. The gold path branches on the exact
    /// buyNowGold value. Either way, a successful purchase adds a save, persists it and refreshes
    /// the view, and any other outcome shows the insufficient-money dialog for that currency.
    /// </summary>
    void OnClickBuy(bool useDollar, GunConfigurator gunCfg)
    {
        Debug.Log("+++ Weapon.buy");
        bool okToBuy = false;
        if (useDollar)
        {
            if (PlayerSave.Ins.AffordableDollar(gunCfg.buyDollar))
            {
                PlayerSave.Ins.SubDollar(gunCfg.buyDollar);
                okToBuy = true;
            }
        }
        else
        {
            // For a price of 750 or 950, an ad is shown instead of charging gold. When videoFlag
            // does not match, the method returns early, so neither the purchase nor the
            // insufficient-money dialog happens here. The grant is left to VideoCallBack_Gun1 or
            // VideoCallBack_Gun2.
            if (gunCfg.buyNowGold == 750)
            {
                //SHOW VIDEO
                Adunion4Unity.Instance.ShowVideoAd("26");
                AdVedioCallBack.Instance.SetCallback(VideoCallBack_Gun1);
                if (videoFlag != 1)
                {
                    return;
                }
                okToBuy = true;
            }
            else if (gunCfg.buyNowGold == 950)
            {
                //SHOW VIDEO
                Adunion4Unity.Instance.ShowVideoAd("26");
                AdVedioCallBack.Instance.SetCallback(VideoCallBack_Gun2);
                if (videoFlag != 2)
                {
                    return;
                }
                okToBuy = true;
            }
            else if (gunCfg.buyNowGold == 1500 && PlayerSave.Ins.AffordableGold(gunCfg.buyNowGold))
            {
                PlayerSave.Ins.SubGold(gunCfg.buyNowGold);
                okToBuy = true;
            }
            else if (gunCfg.buyNowGold == 1900 && PlayerSave.Ins.AffordableGold(gunCfg.buyNowGold))
            {
                PlayerSave.Ins.SubGold(gunCfg.buyNowGold);
                okToBuy = true;
            }
            else if (gunCfg.buyNowGold == 1750 && PlayerSave.Ins.AffordableGold(gunCfg.buyNowGold))
            {
                PlayerSave.Ins.SubGold(gunCfg.buyNowGold);
                okToBuy = true;
            }
            else if (gunCfg.buyNowGold == 3400 && PlayerSave.Ins.AffordableGold(gunCfg.buyNowGold))
            {
                PlayerSave.Ins.SubGold(gunCfg.buyNowGold);
                okToBuy = true;
            }
        }

        if (okToBuy)
        {
            PlayerSave.Ins.GetListGunSave().Add(new GunSave(selectedGun, false, 0, gunCfg.clipSize, 1));
            PlayerSave.Ins.Save();
            TopMenu.Ins.UpdateView();
            OnClickGun(selectedGun);
        }
        else
        {
            GameUtils.Ins.ShowDialogInsufficientMoney(useDollar);
        }
    }

    /// <summary>
    /// Charges the cost captured in OnClickGun and raises the selected gun's star index by one. It
    /// then saves, refreshes the view so the next tier's cost appears, and notifies MissionHandler.
    /// </summary>
    void OnClickUpgrade(long upgradeDollar)
    {
        Debug.Log("+++ Weapon.Upgrade");
        GunSave gunSave = PlayerSave.Ins.GetGunSave(selectedGun);

        if (PlayerSave.Ins.AffordableDollar(upgradeDollar))
        {
            PlayerSave.Ins.SubDollar(upgradeDollar);
            gunSave.currentStarIdx++;

            PlayerSave.Ins.Save();
            TopMenu.Ins.UpdateView();
            OnClickGun(selectedGun);
            MissionHandler.Ins.UpgradeWeapon();
        }
        else
        {
            GameUtils.Ins.ShowDialogInsufficientMoney(true);
        }
    }

    /// <summary>
    /// Scales each stat of the gun at the given star against the shop-wide maxima. Damage, recoil
    /// and reload time are used as plain ratios, while accuracy and fire rate are inverted as one
    /// minus the ratio, so their bars run the other way.
    /// </summary>
    GunTechnicalProperties GetGunPercent(Constants.ZCGun gun, int star, GunTechnicalProperties maxGunProp)
    {
        GunTechnicalProperties gp = Configurator.Ins.GetGunConfig(gun).GetGunConfig(star);
        GunTechnicalProperties result = new GunTechnicalProperties()
        {
            dmg = gp.dmg / maxGunProp.dmg,
            acc = 1 - gp.acc / maxGunProp.acc,
            fRate = 1 - gp.fRate / maxGunProp.fRate,
            reCoil = gp.reCoil / maxGunProp.reCoil,
            reloadTime = gp.reloadTime / maxGunProp.reloadTime
        };
        return result;
    }

    /// <summary>
    /// Takes the largest value of each stat separately across all guns at their highest upgrade, so
    /// the maxima may come from different guns. For example, one gun with dmg 40 and acc 5 and
    /// another with dmg 30 and acc 8 yield dmg 40 and acc 8. This needs at least one config, since
    /// it reads listGun[0].
    /// </summary>
    GunTechnicalProperties GetMaxGunProp(List<GunConfigurator> listGun)
    {
        GunTechnicalProperties maxGun = new GunTechnicalProperties(listGun[0].GetMaxUpgrade());
        for (int i = 1; i < listGun.Count; i++)
        {
            GunTechnicalProperties gun = listGun[i].GetMaxUpgrade();
            if (maxGun.dmg < gun.dmg)
            {
                maxGun.dmg = gun.dmg;
            }
            if (maxGun.acc < gun.acc)
            {
                maxGun.acc = gun.acc;
            }
            if (maxGun.fRate < gun.fRate)
            {
                maxGun.fRate = gun.fRate;
            }
            if (maxGun.reCoil < gun.reCoil)
            {
                maxGun.reCoil = gun.reCoil;
            }
            if (maxGun.reloadTime < gun.reloadTime)
            {
                maxGun.reloadTime = gun.reloadTime;
            }
        }
        return maxGun;
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so that equipping from the dialog refreshes this
        // shop only while it is enabled.
        DialogEquipWeapon.setGunStatusAction += SetAllGunStatus;

        Debug.Log("+++ Weapon.Enable");
        Adunion4Unity.Instance.ShowVideoIcon("p28");
        weaponIcon = true;
        GameUtils.dialogFlag = true;
    }

    /// <summary>
    /// Counts completed ads in PlayerPrefs under "Gun1" and grants the selected gun once the count
    /// reaches 3. For example, the third callback reads 2, stores 3 and then passes the check.
    /// Until then, only the buy-now button is redrawn.
    /// </summary>
    public void VideoCallBack_Gun1()
    {
        int count1 = PlayerPrefs.GetInt("Gun1", 0);
        PlayerPrefs.SetInt("Gun1", count1 + 1);
        Debug.Log("+++ count1:" + count1);
        GunConfigurator gunCfg = Configurator.Ins.GetGunConfig(selectedGun);
        if (PlayerPrefs.GetInt("Gun1", 0) >= 3)
        {
            PlayerSave.Ins.GetListGunSave().Add(new GunSave(selectedGun, false, 0, gunCfg.clipSize, 1));
            PlayerSave.Ins.Save();
            TopMenu.Ins.UpdateView();
            OnClickGun(selectedGun);
        }
        else
        {
            btnUpgrade.SetBuyNow(gunCfg.buyNowGold);
        }
    }

    /// <summary>
    /// Works the same way as VideoCallBack_Gun1, with its own "Gun2" counter and a threshold of 5.
    /// </summary>
    public void VideoCallBack_Gun2()
    {
        int count2 = PlayerPrefs.GetInt("Gun2", 0);
        PlayerPrefs.SetInt("Gun2", count2 + 1);
        Debug.Log("+++ count2:" + count2);
        GunConfigurator gunCfg = Configurator.Ins.GetGunConfig(selectedGun);
        if (PlayerPrefs.GetInt("Gun2", 0) >= 5)
        {
            PlayerSave.Ins.GetListGunSave().Add(new GunSave(selectedGun, false, 0, gunCfg.clipSize, 1));
            PlayerSave.Ins.Save();
            TopMenu.Ins.UpdateView();
            OnClickGun(selectedGun);
        }
        else
        {
            btnUpgrade.SetBuyNow(gunCfg.buyNowGold);
        }
    }

    /// <summary>
    /// Polled every frame. Whenever the check reports the video icon area, an ad is shown with
    /// VideoCallBack_Cush as its reward.
    /// </summary>
    void Update()
    {
        if (Adunion4Unity.Instance.CheckInVideoIconArea())
        {
            Adunion4Unity.Instance.ShowVideoAd("28");
            AdVedioCallBack.Instance.SetCallback(VideoCallBack_Cush);
        }
    }

    public void VideoCallBack_Cush()
    {
        // The reward is a flat 10000 dollars, saved and shown in the top menu at once.
        PlayerSave.Ins.AddDollar(10000);
        Adunion4Unity.Instance.Toast("Congratulation! Get 10000 cush!");
        PlayerSave.Ins.Save();
        TopMenu.Ins.UpdateView();
    }

    private void OnDisable()
    {
        // Undoes the subscription and flags set in OnEnable.
        DialogEquipWeapon.setGunStatusAction -= SetAllGunStatus;

        weaponIcon = false;
        Adunion4Unity.Instance.HiddenVideoIcon();
        GameUtils.dialogFlag = false;
    }

    /// <summary>
    /// Adds the config's bulletPack to the saved bullet count, saves it and updates only the ammo
    /// text instead of rebuilding the whole view.
    /// </summary>
    public void VideoCallback_Bullet()
    {
        GunConfigurator gunCfg = Configurator.Ins.GetGunConfig(selectedGun);
        GunSave gunSave = PlayerSave.Ins.GetGunSave(selectedGun);
        gunSave.currentBullet += gunCfg.bulletPack;

        PlayerSave.Ins.Save();
        txtGunAmmo.SetText(gunCfg.clipSize + "/" + gunSave.currentBullet, false);
        TopMenu.Ins.UpdateView();
        Adunion4Unity.Instance.Toast("Congratulation! Added a snap clip");
    }

    /// <summary>
    /// Runs OnClickGun for every configured gun so every shop row shows the new owned/equipped
    /// state after equipping, then shows the selected gun again.
    /// </summary>
    public void SetAllGunStatus()
    {
        foreach (Constants.ZCGun gun in Enum.GetValues(typeof(Constants.ZCGun)))
        {
            // Skips enum values that have no gun config, since OnClickGun dereferences the config.
            if (Configurator.Ins.GetGunConfig(gun) != null)
            {
                OnClickGun(gun);
            }
        }
        OnClickGun(selectedGun);
    }

    /// <summary>
    /// Opens the equip dialog for the selected gun, the same action the equip button gets for an
    /// owned, unequipped gun.
    /// </summary>
    void ShowEquipDialog()
    {
        DialogMan.Ins.CreateDialogEquipWeapon().SetAboutToEquipGunName(selectedGun);
    }
}
