/*
 * Creates popup dialogs from prefabs, parents each under the canvas's DialogLayer and plays a
 * short scale-in tween. The first instance to wake becomes the shared `Ins` and finds the dialog
 * and loading layers in the canvas. It finds them again on every OnSceneLoaded event, because a
 * new scene brings a new canvas. A repeating check shows the btnBlock button whenever any other
 * active child sits under DialogLayer. ShowWaiting turns a waiting overlay on or off, with a timer
 * that hides it again.
 */
using static Constants;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogMan : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake only; later instances leave it pointing at the first one.
    /// </summary>
    private static DialogMan ins;

    /// <summary>
    /// These four references come from ReassignCanvas and are only valid for the canvas that was
    /// current when it last ran.
    /// </summary>
    private Transform dialogLayer;
    private Transform loadingLayer;
    private Button btnBlock;
    private Button waiting;

    public static DialogMan Ins
    {
        get
        {
            return ins;
        }
    }

    private void Awake()
    {
        if(ins == null)
        {
            ins = GetComponent<DialogMan>();
            ReassignCanvas();
            // Each loaded scene has its own canvas, so the layer and button references are looked
            // up again after every scene load.
            EventManager.registerIfNotRegister(ZCEvent.OnSceneLoaded.ToString(), (data) => {
                ReassignCanvas();
            });
        }
    }

    // Use this for initialization
    void Start()
    {
        // CheckChild is called by its name string, first after 1 s and then every 0.5 s; renaming
        // the method stops the polling without any error.
        InvokeRepeating("CheckChild", 1, 0.5f);
    }

    void CheckChild()
    {
        // Returns early if the layers have not been found yet.
        if(dialogLayer == null)
        {
            return;
        }
        var hasChilld = false;

        foreach (Transform child in dialogLayer)
        {
            // The blocker is itself a child of DialogLayer, so it is skipped by name, and inactive
            // dialogs do not count. A layer holding btnBlock and one hidden dialog therefore hides
            // the blocker.
            if(child.gameObject.name != "btnBlock" && child.gameObject.activeSelf)
            {
                hasChilld = true;
                break;
            }
        }
        if (hasChilld)
        {
            btnBlock.gameObject.SetActive(true);
        } else
        {
            btnBlock.gameObject.SetActive(false);
        }
    }

    internal DialogConfirmBuy CreateDialogConfirmBuy()
    {
        // Every Create method follows the same steps: instantiate a prefab by resource path, take
        // its dialog component, place it with InitDialog and return it so the caller can configure
        // it.
        var dialogObject = (GameObject)Instantiate(Resources.Load("UI/DialogConfimBuy"));
        DialogConfirmBuy dialog = dialogObject.GetComponent<DialogConfirmBuy>();
        InitDialog(dialog.gameObject);
        return dialog;
    }

    internal DialogDailyBonus CreateDialogDailyLogin()
    {
        var dialogObject = (GameObject)Instantiate(Resources.Load("UI/DialogDailyBonus"));
        DialogDailyBonus dialog = dialogObject.GetComponent<DialogDailyBonus>();
        InitDialog(dialog.gameObject);
        return dialog;
    }

    internal void ShowWaiting(bool show, int timeOut = 10)
    {
        // A pending timeout is cancelled first so an earlier call cannot hide a newer overlay. For
        // example, ShowWaiting(true) at 0 s and again at 8 s hides at 18 s, not at 10 s.
        CancelInvoke("WaitingTimeOut");
        waiting.gameObject.SetActive(show);

        // A timeOut of zero or less leaves the overlay up until ShowWaiting(false) is called.
        if(show && timeOut > 0)
        {
            Invoke("WaitingTimeOut", timeOut);
        }
    }

    internal DialogYesNo CreateDialogYesNo()
    {
        var dialogObject = (GameObject)Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("UI/DialogYesNo", true));
        DialogYesNo dialog = dialogObject.GetComponent<DialogYesNo>();
        InitDialog(dialog.gameObject);
        return dialog;
    }

    void WaitingTimeOut()
    {
        waiting.gameObject.SetActive(false);
    }

    void ReassignCanvas()
    {
        
        // The canvas is found by the object name "Canvas", which must be present and active in the
        // scene.
        dialogLayer = Utils.FindDeepChild(GameObject.Find("Canvas").transform, "DialogLayer");
        loadingLayer = Utils.FindDeepChild(GameObject.Find("Canvas").transform, "LoadingLayer");
        // btnBlock must sit under DialogLayer, and Waiting must sit under LoadingLayer.
        btnBlock = Utils.FindDeepChild(dialogLayer, "btnBlock").GetComponent<Button>();
        waiting = Utils.FindDeepChild(loadingLayer, "Waiting").GetComponent<Button>();
    }

    internal DialogOK CreateOKDialog()
    {
        var dialogObject = (GameObject)Instantiate(Resources.Load("UI/DialogOK"));
        DialogOK dialog = dialogObject.GetComponent<DialogOK>();
        InitDialog(dialog.gameObject);
        return dialog;
    }

    public DialogEquipWeapon CreateDialogEquipWeapon()
    {
        var dialogObject = (GameObject)Instantiate(Resources.Load("UI/DialogEquipWeapon"));
        DialogEquipWeapon dialog = dialogObject.GetComponent<DialogEquipWeapon>();
        InitDialog(dialog.gameObject);
        return dialog;
    }

    public DialogSetting CreateDialogSeting()
    {
        var dialogObject = (GameObject)Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("UI/DialogSetting", true));
        DialogSetting dialog = dialogObject.GetComponent<DialogSetting>();
        InitDialog(dialog.gameObject);
        return dialog;
    }

    void InitDialog(GameObject dialog)
    {
        // Parenting under DialogLayer is what lets CheckChild count this dialog.
        dialog.transform.SetParent(dialogLayer);
        dialog.transform.localPosition = Vector3.zero;
        dialog.transform.localScale = Vector3.one;
        SetShowAnim(dialog);
    }

    void SetShowAnim(GameObject go)
    {
        // Starts at 0.8 scale and bounces to full size in 0.2 s. Ignoring the time scale keeps the
        // tween running while the game is paused.
        go.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        LeanTween.scale(go, Vector3.one, 0.2f).setEaseOutBounce().setIgnoreTimeScale(true);
    }

    internal DialogTrainingCountDown CreateDialogTrainingCountDown()
    {
        var dialogObject = (GameObject)Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("UI/DialogTrainingCountDown", true));
        DialogTrainingCountDown dialog = dialogObject.GetComponent<DialogTrainingCountDown>();
        InitDialog(dialog.gameObject);
        return dialog;
    }

    public DialogFirstTimeCharge CreateDialogFirstTimeCharge()
    {
        var dialogObject = (GameObject)Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("UI/DialogFirstTimeCharge", true));
        DialogFirstTimeCharge dialog = dialogObject.GetComponent<DialogFirstTimeCharge>();
        InitDialog(dialog.gameObject);
        return dialog;
    }

    /// <summary>
    /// Nothing is returned, so callers cannot configure this dialog.
    /// </summary>
    internal void CreateDialogOfferWallFailed()
    {
        var dialogObject = (GameObject)Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("UI/DialogOfferWallFailed", true));
        DialogOfferWallFailed dialog = dialogObject.GetComponent<DialogOfferWallFailed>();
        InitDialog(dialog.gameObject);
    }
}
