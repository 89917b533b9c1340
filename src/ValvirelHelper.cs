/*
 * Shared entry point that creates the persistent ValvirelPurchase object. It hands that object
 * either string success and failure callbacks or one int callback, and the overload chosen sets
 * how purchase results are reported.
 */
using UnityEngine;
using UnityEngine.Events;

public class ValvirelHelper
{
    public static ValvirelHelper instance = new ValvirelHelper();
    public ValvirelPurchase valvirel;
    private bool isInited;

    public void InitSdk(UnityAction<string> success, UnityAction<string> failed)
    {
        // Only the first call to either overload does anything, even if that call found an
        // existing object and set no callbacks.
        if (this.isInited)
        {
            return;
        }
        this.isInited = true;

        GameObject valvirelGameObj = GameObject.Find("ValvirelPurchase");
        // If an object named ValvirelPurchase already exists, valvirel stays unassigned and no
        // delegate is set on it.
        if (valvirelGameObj == null)
        {
            valvirelGameObj = new GameObject("ValvirelPurchase");
            valvirelGameObj.AddComponent<ValvirelPurchase>();
            GameObject.DontDestroyOnLoad(valvirelGameObj);
            valvirel = valvirelGameObj.GetComponent<ValvirelPurchase>();
            valvirel.InitDelegate(success, failed);
        }
    }

    public void InitSdk(UnityAction<int, int> callback)
    {
        if (this.isInited)
        {
            return;
        }
        this.isInited = true;

        GameObject valvirelGameObj = GameObject.Find("ValvirelPurchase");
        if (valvirelGameObj == null)
        {
            valvirelGameObj = new GameObject("ValvirelPurchase");
            valvirelGameObj.AddComponent<ValvirelPurchase>();
            GameObject.DontDestroyOnLoad(valvirelGameObj);
            valvirel = valvirelGameObj.GetComponent<ValvirelPurchase>();
            valvirel.InitDelegate2(callback);
        }
    }
}
