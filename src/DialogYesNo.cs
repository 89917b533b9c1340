/*
 * Holds a question and its Yes action, both set by callers such as GameUtils after the dialog is
 * created.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Question box. Yes runs its action, then both buttons close the box.
/// </summary>
public class DialogYesNo : MonoBehaviour
{
    public CText desc;
    public Button btnYes;
    public Button btnNo;

    Action actionClickYes;

    void Start()
    {
        btnYes.onClick.AddListener(() => {
            // The action is read at click time, so one set after Start still runs; with none set,
            // Yes only closes the box.
            if (actionClickYes != null)
            {
                actionClickYes();
            }
            Destroy(gameObject);
        });
        btnNo.onClick.AddListener(() => {
            Destroy(gameObject);
        });
    }

    public void SetText(string text)
    {
        desc.SetText(text, true);
    }

    public void SetYesAction(Action action)
    {
        actionClickYes = action;
    }
}
