/*
 * Purchase and exit bridge kept on a DontDestroyOnLoad object. Pay(string) forwards the product id
 * to Adunion4Unity and registers PayCallBack with AdPayCallback, and PayCallBack routes the id
 * into OnPurchaseSuccess. Results go through the delegate set installed last: payMethod 1 uses the
 * string callbacks, and payMethod 2 uses the int callback with a status code and the id parsed as
 * an int. instance is assigned in Start, so it stays null until that object starts.
 */
using UnityEngine;
using UnityEngine.Events;

public class ValvirelPurchase : MonoBehaviour
{
    public static ValvirelPurchase instance;
    AndroidJavaClass androidInstance;
    /// <summary>
    /// 1 selects the string callbacks and 2 the int callback; InitDelegate and InitDelegate2 set
    /// it.
    /// </summary>
    int payMethod = 1;
    bool inited = false;
    UnityAction<string> successCallback;
    UnityAction<string> failedCallback;
    UnityAction<int, int> intCallback;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        Debug.Log("ValvirelPurchase Start.");
    }

    void ShowPromotion()
    {
        // Calls showPromoActivity on the current Unity Android activity; the using blocks dispose
        // of the Java references afterwards.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("showPromoActivity");
        }
    }

    /// <summary>
    /// Returns a fixed display price by product id, with the same price ladder for the cash and
    /// gold tiers; unknown ids get a placeholder string.
    /// </summary>
    public string getI18nPrice(string productId)
    {
        switch (productId)
        {
            case ("cash1"):
                {
                    return "US$1.99";
                }
            case ("cash2"):
                {
                    return "US$4.99";
                }
            case ("cash3"):
                {
                    return "US$9.99";
                }
            case ("cash4"):
                {
                    return "US$19.99";
                }
            case ("cash5"):
                {
                    return "US$49.99";
                }
            case ("cash6"):
                {
                    return "US$99.99";
                }
            case ("gold1"):
                {
                    return "US$1.99";
                }
            case ("gold2"):
                {
                    return "US$4.99";
                }
            case ("gold3"):
                {
                    return "US$9.99";
                }
            case ("gold4"):
                {
                    return "US$19.99";
                }
            case ("gold5"):
                {
                    return "US$49.99";
                }
            case ("gold6"):
                {
                    return "US$99.99";
                }
        }
        return "US$xxx";
    }

    /// <summary>
    /// The parameterless overload only writes a log line.
    /// </summary>
    public void Pay()
    {
        Debug.Log("ValvirelPurchase Pay.");
    }

    public void InitDelegate(UnityAction<string> success, UnityAction<string> failed)
    {
        this.successCallback = success;
        this.failedCallback = failed;
        this.payMethod = 1;
    }

    public void InitDelegate2(UnityAction<int, int> callback)
    {
        this.intCallback = callback;
        this.payMethod = 2;
    }

    public void Pay(string productId){
        Debug.Log("ValvirelPurchase Pay " + productId);
        Adunion4Unity.Instance.Pay(productId);
        AdPayCallback.Instance.SetCallback(this.PayCallBack);
    }

    /// <summary>
    /// Passes "13" to AdVedioCallBack.DoDelay before asking Adunion4Unity to exit; SceneHandler's
    /// back handler calls this when its history is empty.
    /// </summary>
    public void Exit(){
        Debug.Log("+++ Exit");
		AdVedioCallBack.Instance.DoDelay("13");
		Adunion4Unity.Instance.ExitGame();
    }

    public void Pay(int productId)
    {
        // Integer ids are turned into strings, so 3 becomes "3", and then take the same path as
        // string ids.
        Pay(productId + string.Empty);
    }

    public void OnPurchaseSuccess(string productId)
    {
        if (this.payMethod == 2)
        {
            // Status 1 reports success and 2 failure. int.Parse throws on a non-numeric id, so
            // payMethod 2 needs numeric product ids.
            intCallback.Invoke(1, int.Parse(productId));
        }
        else
        {
            this.successCallback.Invoke(productId);
        }
    }

    public void OnPurchaseFailed(string productId)
    {
        if (this.payMethod == 2)
        {
            intCallback.Invoke(2, int.Parse(productId));
        }
        else
        {
            this.failedCallback.Invoke(productId);
        }
    }


    public void PayCallBack(string payId)
    {
        OnPurchaseSuccess(payId);
        //执行支付成功流程，通知游戏发放道具
    }

}
