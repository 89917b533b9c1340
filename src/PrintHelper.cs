using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hides and shows UI objects by name or by path ("Canvas/StaticLayer/TopMenu/btnBack").
/// FindAllUI collects the Canvas's objects, hidden ones included, so a hidden object can be shown
/// again; a name not in the collection (or a collection from an unloaded scene) collects again.
/// </summary>
public class PrintHelper
{
    static PrintHelper ins;
    public static PrintHelper instance
    {
        get
        {
            if (ins == null)
            {
                ins = new PrintHelper();
            }
            return ins;
        }
    }

    List<Transform> listUI = new List<Transform>();

    public void FindAllUI()
    {
        listUI.Clear();
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas != null)
        {
            Collect(canvas.transform);
        }
    }

    public void HideByName(string n)
    {
        SetActiveByName(n, false);
    }

    public void ShowByName(string n)
    {
        SetActiveByName(n, true);
    }

    void Collect(Transform t)
    {
        listUI.Add(t);
        foreach (Transform child in t)
        {
            Collect(child);
        }
    }

    void SetActiveByName(string n, bool active)
    {
        Transform found = Find(n);
        if (found == null)
        {
            FindAllUI();
            found = Find(n);
        }
        if (found != null)
        {
            found.gameObject.SetActive(active);
        }
    }

    Transform Find(string n)
    {
        foreach (Transform t in listUI)
        {
            if (t != null && (GetPath(t) == n || GetPath(t).EndsWith("/" + n)))
            {
                return t;
            }
        }
        return null;
    }

    static string GetPath(Transform t)
    {
        return t.parent == null ? t.name : GetPath(t.parent) + "/" + t.name;
    }
}
