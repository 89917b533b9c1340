/*
 * Drives the in-game shooting HUD, meaning the buttons, crosshair, ammo, health, item counts and
 * full-screen effects. Awake caches child images, places the crosshair, stores the static instance
 * and subscribes to the event bus for ammo, wave and mission events. OnDestroy removes each of
 * those subscriptions. Start links each control button to a stored Action or to an event fired on
 * the bus. Each Action is set through a setter and checked for null only at press time, so it can
 * be set before or after Start. Other scripts reach the HUD through Ins and push state into it,
 * such as health, ammo, crosshair spread and hit effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IngameHUD : MonoBehaviour
{
    /// <summary>
    /// Callbacks supplied through the public setters. Start's button listeners read these fields on
    /// every press, so replacing one takes effect on the next press without re-wiring.
    /// </summary>
    private Action actionPressFire;
    private Action actionReleaseFire;
    private Action actionPressReload;
    private Action actionChangeWeapon;
    private Action actionWhenTouchAim;
    private Action actionWhenGrenadeLaunched;

    public UnityEngine.UI.Button rightCornerBlock;
    public Transform txtMissionInfo;
    public Transform bloodyCamera;

    public HoldDownableButton btnFire;
    public HoldDownableButton btnReload, btnChangeWeapon;
    public UnityEngine.UI.Button btnAim, btnGrenade, btnGrenadeLaunch, btnMedkit, btnBuyAmmo, btnPause;

    public GameObject lockHUD;

    private UnityEngine.UI.Image imgFlare, imgBlood, crLeft, crRight, crTop, crBottom;

    public UnityEngine.UI.Slider hpSlider, armorSlider;
    public CText txtGrenade, txtMedkit, txtAmmo1, txtAmmo2;
    public UnityEngine.UI.Image imgGunIcon, imgInf;
    public Transform HPAndArmor, trainingLife, topGunIcon, Tuts;
    public CText outOfAmmo;
    Transform fxContainer;

    RadialFill radialFillForGrenadeLaunchButton;
    /// <summary>
    /// Assigned in Awake, so it holds whichever HUD instance woke most recently and stays unset
    /// until then.
    /// </summary>
    static private IngameHUD ins;

    public static IngameHUD Ins
    {
        get { return ins; }
    }

    void Awake()
    {
        // Instance is published first so handlers and other scripts can reach it during the rest
        // of the setup.
        ins = GetComponent<IngameHUD>();

        fxContainer = Utils.FindDeepChild(transform, "Fx");
        imgFlare = transform.Find("Fx/Flare").GetComponent<UnityEngine.UI.Image>();
        imgBlood = transform.Find("Fx/Blood").GetComponent<UnityEngine.UI.Image>();
        imgFlare.gameObject.SetActive(false);
        imgBlood.gameObject.SetActive(false);

        crLeft = transform.Find("CrossHair/Left").GetComponent<UnityEngine.UI.Image>();
        crRight = transform.Find("CrossHair/Right").GetComponent<UnityEngine.UI.Image>();
        crTop = transform.Find("CrossHair/Top").GetComponent<UnityEngine.UI.Image>();
        crBottom = transform.Find("CrossHair/Bottom").GetComponent<UnityEngine.UI.Image>();
        // Starts the four crosshair arms at the minimum gap, the same layout SetCrossHairPrecision
        // gives for a width of zero.
        crLeft.rectTransform.anchoredPosition = new Vector2(-Constants.minDistanceBeetweenCrossHaire, 0);
        crRight.rectTransform.anchoredPosition = new Vector2(Constants.minDistanceBeetweenCrossHaire, 0);
        crTop.rectTransform.anchoredPosition = new Vector2(0, Constants.minDistanceBeetweenCrossHaire);
        crBottom.rectTransform.anchoredPosition = new Vector2(0, -Constants.minDistanceBeetweenCrossHaire);

        // Each registration here has a matching removeListener in OnDestroy, so a destroyed HUD
        // stops receiving these events.
        EventManager.registerIfNotRegister(Constants.ZCEvent.EndWave.ToString(), OnEndWave);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnMissionSuccess.ToString(), OnEndMission);
        transform.Find("btnBack").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            SceneManager.LoadScene("Menu");
        });
        // Pausing only happens while AdVedioCallBack.pauseBug is true, and the flag is cleared
        // right away, so a second tap does nothing until other code sets it again.
        btnPause.onClick.AddListener(() =>
        {
            #region AdVideoManager
            //delegate 重置BOOL值
            if (AdVedioCallBack.pauseBug)
            {
                Debug.Log("+++ btnPause.click");
                Adunion4Unity.Instance.SetPause();
                AdVedioCallBack.pauseBug = false;
                EventManager.fire(Constants.ZCEvent.OnPressPause.ToString());
            }
            #endregion
        });
        EventManager.registerIfNotRegister(Constants.ZCEvent.ResourceLoaded.ToString(), OnResourceLoaded);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletOut.ToString(), UpdateGunAmmo);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnGunReloaded.ToString(), OnGunReloaded);
        EventManager.registerIfNotRegister(Constants.ZCEvent.BulletHitHead.ToString(), OnBulletHitHead);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OutOfAmmo.ToString(), OnOutOfAmmo);
        EventManager.registerIfNotRegister(Constants.ZCEvent.AmmoSufficent.ToString(), OnAmmoSufficient);
        // Cached so CountDownGrenadeLaucher can drive the grenade-launch button's fill without
        // looking it up each time.
        radialFillForGrenadeLaunchButton = btnGrenadeLaunch.GetComponent<RadialFill>();

        // The tutorial overlay is optional; when present, tapping its TapToStart child closes it
        // and starts the spawner if one exists.
        if (Tuts != null)
        {
            Transform touchTapToStart = Utils.FindDeepChild(Tuts, "TapToStart");
            if (touchTapToStart != null)
            {
                touchTapToStart.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                {
                    Tuts.gameObject.SetActive(false);
                    if (WalkerSpawner.Ins != null)
                    {
                        WalkerSpawner.Ins.Begin();
                    }
                });
            }
        }
    }

    private void OnEnable()
    {
        // Tuts may be absent, as in Awake.
        if (Tuts != null) Utils.FindDeepChild(Tuts.transform, "ZombieSquad").gameObject.SetActive(false);
    }

    private void OnDisable() { }

    /// <summary>
    /// Switches the tutorial from the hand-gesture hint to the zombie-squad panel; unlike OnEnable
    /// it does not check Tuts for null.
    /// </summary>
    private void ShowLoadingForFirstTimePlay(object data)
    {
        Utils.FindDeepChild(Tuts.transform, "HandGesture").gameObject.SetActive(false);
        Utils.FindDeepChild(Tuts.transform, "ZombieSquad").gameObject.SetActive(true);
    }
    private void OnAmmoSufficient(object obj)
    {
        ShowOutOfAmmo(false);
    }
    /// <summary>
    /// Spawns a headshot skull above screen centre, fades it in from 0.5 to 1 alpha over 0.3 s,
    /// then out to 0 over 1 s, and destroys it. Both tweens write the same captured color, whose
    /// alpha starts at 1 because the three-argument Color constructor sets it.
    /// </summary>
    public void OnBulletHitHead(object obj)
    {
        UnityEngine.UI.Image skull = (Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("Fx/HeadShot")) as GameObject).GetComponent<UnityEngine.UI.Image>();
        skull.transform.SetParent(ins.transform);
        skull.rectTransform.anchoredPosition3D = new Vector3(0, 209.0f, 0);
        Fx.SetBounce(skull.gameObject);

        Color color = new Color(skull.color.r, skull.color.g, skull.color.b);

        LeanTween.value(0.5f, 1.0f, 0.3f).setOnUpdate(
            (float v) => {
                color.a = v;
                skull.color = color;
            }
        ).setOnComplete(
            delegate
            {
                LeanTween.value(1, 0.0f,1.0f).setOnUpdate(
                (float alpha) => {
                    color.a = alpha;
                    skull.color = color;
                }
                ).setOnComplete(
                    () =>
                    {
                        Destroy(skull.gameObject);
                    }
                );
            }
        );
    }

    /// <summary>
    /// The right-corner block is a cover that is active while input is disabled, hence the
    /// negation.
    /// </summary>
    internal void EnableInputRightCorner(bool enable)
    {
        rightCornerBlock.gameObject.SetActive(!enable);
    }

    public void CountDownGrenadeLaucher(float sec, float maxSec)
    {
        radialFillForGrenadeLaunchButton.CountDown(sec, maxSec);
    }

    /// <summary>
    /// Clears every toggle under the List child, then turns on the first remainTraingLife of them.
    /// A count larger than the number of toggles makes the List indexer throw, and a count of zero
    /// or less leaves all of them off.
    /// </summary>
    internal void SetTrainingLife(int remainTraingLife = 3)
    {
        Transform toggleGroup = Utils.FindDeepChild(trainingLife, "List");
        List<UnityEngine.UI.Toggle> toggles = new List<UnityEngine.UI.Toggle>();
        foreach (Transform tf in toggleGroup)
        {
            UnityEngine.UI.Toggle toggle = tf.GetComponent<UnityEngine.UI.Toggle>();
            toggle.isOn = false;
            toggles.Add(toggle);
        }
        for (int i = 0; i < remainTraingLife; i++)
        {
            toggles[i].isOn = true;
        }
    }

    /// <summary>
    /// An empty additionText shows "Mission Failed" alone; any other value, null included, is
    /// appended after a newline and a space. Input is locked afterwards.
    /// </summary>
    internal void ShowMissionFailed(string additionText = "")
    {
        string text = "Mission Failed";
        if (additionText != string.Empty)
        {
            text = text + "\n " + additionText;
        }
        txtMissionInfo.gameObject.SetActive(true);
        bloodyCamera.gameObject.SetActive(true);
        CText ctxt = Utils.FindDeepChild(txtMissionInfo, "CText").GetComponent<CText>();
        ctxt.SetText(text, true);
        EnableInput(false);
    }

    private void OnGunReloaded(object obj)
    {
        // The event payload is an int array whose first element is the remaining bullet count; any
        // other payload type makes bullets null and throws.
        int[] bullets = obj as int[];
        UpdateGunAmmo(bullets[0]);
    }
    /// <summary>
    /// Expects a boxed int, as from OnBulletOut or OnGunReloaded. It shows "remaining/" followed by
    /// the infinity icon when infinite bullets are on, or else the current gun's saved bullet
    /// count, so for 12 and 90 it reads "12/" and "90".
    /// </summary>
    private void UpdateGunAmmo(object obj)
    {
        txtAmmo2.gameObject.SetActive(false);
        imgInf.gameObject.SetActive(false);
        int remainBullet = (int)obj;
        txtAmmo1.SetText(remainBullet + "/", false);
        if (Boosts.Ins.isInfinitedBullet)
        {
            imgInf.gameObject.SetActive(true);
        }
        else
        {
            txtAmmo2.gameObject.SetActive(true);
            Player player = Controller.Ins.GetPlayer();
            Constants.ZCGun curGun = player.GetUsingGunName();
            GunSave gunSave = PlayerSave.Ins.GetGunSave(curGun);
            txtAmmo2.SetText(gunSave.currentBullet + string.Empty, false);
        }
    }
    /// <summary>
    /// Skipped under infinite bullets, since txtAmmo2 is hidden and the infinity icon stands in for
    /// it.
    /// </summary>
    internal void UpdateGunCurrentAmmo(int currentBullet)
    {
        if (Boosts.Ins.isInfinitedBullet)
        {
            return;
        }
        txtAmmo2.SetText(currentBullet + string.Empty, false);
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.ResourceLoaded.ToString(), OnResourceLoaded);
        EventManager.removeListener(Constants.ZCEvent.OnMissionSuccess.ToString(), OnEndMission);
        EventManager.removeListener(Constants.ZCEvent.EndWave.ToString(), OnEndWave);
        EventManager.removeListener(Constants.ZCEvent.OnBulletOut.ToString(), UpdateGunAmmo);
        EventManager.removeListener(Constants.ZCEvent.OnGunReloaded.ToString(), OnGunReloaded);
        EventManager.removeListener(Constants.ZCEvent.BulletHitHead.ToString(), OnBulletHitHead);
        EventManager.removeListener(Constants.ZCEvent.OutOfAmmo.ToString(), OnOutOfAmmo);
        EventManager.removeListener(Constants.ZCEvent.AmmoSufficent.ToString(), OnAmmoSufficient);
    }

    private void OnOutOfAmmo(object obj)
    {
        ShowOutOfAmmo(true);
    }

    /// <summary>
    /// Locks input before showing the success text, so no more shots or button presses reach the
    /// player.
    /// </summary>
    private void OnEndMission(object data)
    {
        EnableInput(false);
        txtMissionInfo.gameObject.SetActive(true);
        Utils.FindDeepChild(txtMissionInfo, "CText").GetComponent<CText>().SetText("Mission Success", true);

    }

    /// <summary>
    /// While aiming, every side control, HP and armor bars and the gun icon are hidden. Whatever
    /// the value of show, the aim button is hidden and brought back one second later, which blocks
    /// repeated taps during the switch.
    /// </summary>
    internal void ShowAimHUD(bool show)
    {
        this.btnReload.gameObject.SetActive(!show);
        this.btnChangeWeapon.gameObject.SetActive(!show);
        this.btnGrenade.gameObject.SetActive(!show);
        this.btnMedkit.gameObject.SetActive(!show);
        this.btnPause.gameObject.SetActive(!show);

        this.HPAndArmor.gameObject.SetActive(!show);

        this.topGunIcon.gameObject.SetActive(!show);

        this.btnAim.gameObject.SetActive(false);
        Invoker.invoke(() =>
        {
            this.btnAim.gameObject.SetActive(true);
        }, 1.0f);
    }

    /// <summary>
    /// The "End Wave" banner stays up for the wave delay given by Configurator, then hides again.
    /// </summary>
    private void OnEndWave(object data)
    {
        txtMissionInfo.gameObject.SetActive(true);
        Utils.FindDeepChild(txtMissionInfo, "CText").GetComponent<CText>().SetText("End Wave", true);
        Invoker.invoke(() =>
        {
            txtMissionInfo.gameObject.SetActive(false);
        }, Configurator.Ins.GetWaveDelay());
    }

    internal void SetActionWhenTouchAim(Action action)
    {
        this.actionWhenTouchAim = action;
    }

    internal void EnableAnimButton(bool enable)
    {
        btnAim.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Pools five camera-blood effects once resources are loaded; DrawCameraBlood and
    /// ClearCameraBlood take objects from and return them to this pool.
    /// </summary>
    private void OnResourceLoaded(object data)
    {
        Pool.initPool(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Fx_CameraBlood.ToString()), 5);
    }

    /// <summary>
    /// Flashes the blood overlay for 0.5 s and refreshes the health bars at once.
    /// </summary>
    internal void OnPlayerGetHit()
    {
        this.imgBlood.gameObject.SetActive(true);
        Invoker.invoke(() =>
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so
            // the delayed callback does nothing if the HUD was destroyed within the 0.5 s.
            if (this == null)
            {
                return;
            }
            this.imgBlood.gameObject.SetActive(false);
        }, 0.5f);
        UpdatePlayerHealth();
    }

    internal void EnableGrenadeButton(bool enable)
    {
        btnGrenadeLaunch.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Shows the muzzle-flare image and hides it again through Invoker.invokeLaterFrame.
    /// </summary>
    internal void DrawFlare()
    {
        imgFlare.gameObject.SetActive(true);

        Invoker.invokeLaterFrame(() =>
        {
            imgFlare.gameObject.SetActive(false);
        });
    }

    internal void SetActionWhenGrenadeLaunched(Action action)
    {
        actionWhenGrenadeLaunched = action;
    }

    /// <summary>
    /// Pushes each arm out by half the given width plus the minimum gap. For a width of 40 and gap
    /// p, left sits at -(20+p), right at 20+p, top at 20+p and bottom at -(20+p).
    /// </summary>
    public void SetCrossHairPrecision(float wid)
    {
        float halfW = wid * 0.5f;
        float pad = Constants.minDistanceBeetweenCrossHaire;
        crLeft.rectTransform.anchoredPosition = new Vector2(-halfW - pad, 0);
        crRight.rectTransform.anchoredPosition = new Vector2(halfW + pad, 0);
        crTop.rectTransform.anchoredPosition = new Vector2(0, halfW + pad);
        crBottom.rectTransform.anchoredPosition = new Vector2(0, -halfW - pad);
    }

    /// <summary>
    /// Returns the arms' world positions, not their anchored positions, so the results follow the
    /// spread set by SetCrossHairPrecision.
    /// </summary>
    public void GetAimPosition(out Vector3 left, out Vector3 right, out Vector3 top, out Vector3 bottom)
    {
        left = crLeft.transform.position;
        right = crRight.transform.position;
        top = crTop.transform.position;
        bottom = crBottom.transform.position;
    }

    // sometimes we want to change input status by external script
    internal void EnableInput(bool enable)
    {
        // lockHUD is an overlay whose active state is the inverse of whether input is accepted.
        lockHUD.SetActive(!enable);
    }

    public void Hide(bool hide)
    {
        // The fire-release callback runs before the HUD is hidden, so a fire button held at that
        // moment is released.
        actionReleaseFire.Invoke();
        gameObject.SetActive(!hide);
    }

    void Start()
    {
        EnableInputRightCorner(true);
        // Fire and reload use hold-down buttons. Fire also reports release, so continuous fire can
        // be stopped, while reload only reacts to the press.
        btnFire.AddHoldDownAction(() =>
        {
            if (actionPressFire != null)
            {
                actionPressFire();
            }
        });
        btnFire.AddReleaseAction(() =>
        {
            if (actionReleaseFire != null)
            {
                actionReleaseFire();
            }
        });
        btnReload.AddHoldDownAction(() =>
        {
            if (actionPressReload != null)
            {
                actionPressReload();
            }
        });
        btnAim.onClick.AddListener(() =>
        {
            if (actionWhenTouchAim != null)
            {
                actionWhenTouchAim();
            }
        });
        btnChangeWeapon.AddHoldDownAction(() =>
        {
            if (actionChangeWeapon != null)
            {
                actionChangeWeapon();
                // The weapon icon and ammo are refreshed only after the change-weapon callback
                // runs, so they show the new gun.
                OnChangeWepon();
            }
        });

        btnGrenadeLaunch.onClick.AddListener(() =>
        {
            if (actionWhenGrenadeLaunched != null)
            {
                actionWhenGrenadeLaunched();
            }
        });

        btnGrenade.onClick.AddListener(() =>
        {
            EventManager.fire(Constants.ZCEvent.ThrowGrenade.ToString());
        });
        btnMedkit.onClick.AddListener(() =>
        {
            EventManager.fire(Constants.ZCEvent.UseMedKit.ToString());
        });
        btnBuyAmmo.onClick.AddListener(() => EventManager.fire(Constants.ZCEvent.BuyAmmo.ToString()));
        // Fills the bars, item counts, gun icon and ammo once at start, since the event handlers
        // only run when something changes.
        UpdatePlayerHealth();
        UpdatePlayerItem();
        OnChangeWepon();
    }

    /// <summary>
    /// Makes the grenade button non-interactable and re-enables it after sec seconds through
    /// Invoker.
    /// </summary>
    public void DisableThrowGrenadeFor(int sec)
    {
        btnGrenade.interactable = false;
        Invoker.invoke(() =>
        {
            btnGrenade.interactable = true;
        }, sec);
    }

    /// <summary>
    /// Loads the icon sprite for the player's current gun and shows the remaining bullets reported
    /// by that gun's FiringComp.
    /// </summary>
    private void OnChangeWepon()
    {
        Player player = Controller.Ins.GetPlayer();
        Constants.ZCGun curGun = player.GetUsingGunName();
        imgGunIcon.sprite = ResourceLoader.Ins.Load<Sprite>("UI/WeaponInShop/" + Mapping.GetGunSprite(curGun));
        UpdateGunAmmo(player.GetUsingGun().gameObject.GetComponent<FiringComp>().GetRemainBullet());
    }

    public void setActionOnHoldDownFire(Action pressFires)
    {
        actionPressFire = pressFires;
    }

    public void setActionOnReleaseFire(Action action)
    {
        actionReleaseFire = action;
    }

    public void setActionOnPressReload(Action pressReload)
    {
        actionPressReload = pressReload;
    }

    public void SetActionOnPressChangeWeapon(Action action)
    {
        actionChangeWeapon = action;
    }

    /// <summary>
    /// Training maps swap the HP, medkit and grenade UI for the training-life display and reset it
    /// to the default of three lives.
    /// </summary>
    internal void OnTrainingMap(bool onTraining)
    {
        HPAndArmor.gameObject.SetActive(!onTraining);
        btnMedkit.gameObject.SetActive(!onTraining);
        btnGrenade.gameObject.SetActive(!onTraining);
        trainingLife.gameObject.SetActive(onTraining);
        SetTrainingLife();
    }

    /// <summary>
    /// Time of the last drawn camera-blood splash; zero means none has been drawn yet.
    /// </summary>
    float lastTimeDrawCamBlood = 0;
    public void DrawCameraBlood()
    {
        // Throttles splashes to one per 0.5 s. With calls at 10.0, 10.3 and 10.6 s, the first and
        // third draw and the second returns early.
        if (lastTimeDrawCamBlood == 0)
        {
            lastTimeDrawCamBlood = Time.realtimeSinceStartup;
        }
        else
        {
            if (Time.realtimeSinceStartup - lastTimeDrawCamBlood < 0.5f) return;
            lastTimeDrawCamBlood = Time.realtimeSinceStartup;
        }
        // Integer Random.Range excludes its max, so offsets run from -200 to 199. The float
        // version includes both ends, so scale runs from 1.0 to 1.5.
        int randPosX = UnityEngine.Random.Range(-200, 200);
        int randPosY = UnityEngine.Random.Range(-200, 200);
        float scale = UnityEngine.Random.Range(1.0f, 1.5f);

        GameObject goBlood = Pool.getGameObject(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Fx_CameraBlood.ToString()));
        goBlood.transform.SetParent(fxContainer);
        goBlood.transform.localPosition = Vector3.zero;
        goBlood.transform.localScale = new Vector3(scale, scale, scale);
        goBlood.transform.GetComponent<RectTransform>().localPosition = new Vector3(randPosX, randPosY, 0);

        // The splash object is passed to Invoker as an argument and goes back to the pool after
        // 2.9 s.
        Invoker.invoke((goToRecycle) =>
        {
            Pool.putBackInPool(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Fx_CameraBlood.ToString()), goToRecycle as GameObject);
        }, 2.9f, goBlood);
    }

    /// <summary>
    /// Returns every child of the effects container whose name contains "CameraBlood" to the pool
    /// at once, without waiting for their timers.
    /// </summary>
    public void ClearCameraBlood()
    {
        foreach (Transform tf in fxContainer)
        {
            if (tf.gameObject.name.Contains("CameraBlood"))
            {
                Pool.putBackInPool(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Fx_CameraBlood.ToString()), tf.gameObject);
            }
        }
    }

    /// <summary>
    /// Sliders are set to current over max. For example, 30 armor out of 100 gives 0.3, and the
    /// float casts keep the armor ratio from dropping to 0. Nothing changes when there is no
    /// player.
    /// </summary>
    public void UpdatePlayerHealth()
    {
        Player player = Controller.Ins.GetPlayer();
        if (player != null)
        {
            hpSlider.value = player.GetCurHP() / player.GetMaxHP();
            armorSlider.value = ((float)player.GetCurArmor()) / ((float)player.GetMaxArmor());
        }
    }

    public void UpdatePlayerItem()
    {
        txtGrenade.SetText("x " + PlayerSave.Ins.grenadeNum, false);
        txtMedkit.SetText("x " + PlayerSave.Ins.medKitNum, false);
    }

    /// <summary>
    /// Polls a global flag set elsewhere after a video is watched, refreshes the item counts once,
    /// then clears the flag so the refresh does not repeat each frame.
    /// </summary>
    void Update()
    {
        if (GameUtils.viewVideo)
        {
            UpdatePlayerItem();
            GameUtils.viewVideo = false;
        }
    }

    public void ShowOutOfAmmo(bool show)
    { Debug.Log("+++ ShowOutOfAmmo");
        // The dialog shows on every out-of-ammo call, even when nothing changes.
        if (show) GameUtils.Ins.ShowDialogNoBullet();
        // Leaving early when the label is already in the wanted state keeps the blinking tween
        // from restarting.
        if (outOfAmmo.gameObject.activeSelf == show)
        {
            return;
        }
        outOfAmmo.gameObject.SetActive(show);
        if (show)
        {
            UnityEngine.UI.Text text = outOfAmmo.GetTextComp();
            Color colorChange = new Color(text.color.r, text.color.g, text.color.b);
            // Cancels any earlier tween on the label, then makes its alpha ping-pong between 1 and
            // 0 every 0.5 s for as long as it stays shown.
            LeanTween.cancel(text.gameObject);
            LeanTween.value(text.gameObject, 1.0f, 0.0f, 0.5f).setOnUpdate(
                (float value) =>
                {
                    colorChange.a = value;
                    text.color = colorChange;
                }
            ).setLoopPingPong();
        }
    }
}
