/*
 * A one-button message popup. Text is set through the SetText overloads, and an optional callback
 * through SetOKAction. Tapping OK runs that callback and then destroys the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogOK : MonoBehaviour
{

    public CText desc;
    public Button btnOK;

    Action actionClickOK;

    // Use this for initialization
    void Start()
    {
        // The listener reads the action at tap time, so SetOKAction can be called at any point
        // before the tap.
        btnOK.onClick.AddListener(() => {
            if (actionClickOK != null)
            {
                actionClickOK();
            }
            Destroy(gameObject);
        });
    }

    public void SetText(string text)
    {
        desc.SetText(text, true);
    }

    public void SetText(string text, params string[] pars)
    {
        desc.SetText(text, pars);
    }

    public void SetOKAction(Action action)
    {
        actionClickOK = action;
    }
}
