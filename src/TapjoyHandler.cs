using System.Collections.Generic;
using TapjoyUnity;
using UnityEngine;
using System;

public class TapjoyHandler : MonoBehaviour
{
    private const string tapjoySdkKey = "YOUR_TAPJOY_SDK_KEY";

    private Constants.PlacementName requestViewWhenContentReady = Constants.PlacementName.None;

    private class TapjoyPlacement
    {
        public TJPlacement tjPlacement;
        public bool isRequestSuccess;
        public bool isAvailable;
        public bool isReady;

        public TapjoyPlacement(TJPlacement p)
        {
            tjPlacement = p;
        }
    }
    Constants.Tapjoy_UserTapAction userTapAction = Constants.Tapjoy_UserTapAction.None;
    Constants.Tapjoy_UserTapAction preUserTapAction = Constants.Tapjoy_UserTapAction.None;

    private bool detectChangeInBalance = false, balanceInited = false;
    System.Action<Constants.Error> globalCallBack;

    private static TapjoyHandler ins;

    public static TapjoyHandler Ins
    {
        get
        {
            return TapjoyHandler.ins;
        }
    }

	bool isConnected = false;


    void Awake()
    {
        if (ins == null)
        {
            ins = GetComponent<TapjoyHandler>();
        }
    }


    private List<TJPlacement> listPlacements = new List<TJPlacement>();
    
	private void GetCurrentBalance()
	{
        detectChangeInBalance = true;
	    Tapjoy.GetCurrencyBalance ();
	}

    // Use this for initialization
    void Start()
    {
		Tapjoy.OnConnectSuccess += HandleConnectSuccess;
        Tapjoy.OnConnectFailure += HandleOnConnectFailure;


        Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;

        Tapjoy.OnGetCurrencyBalanceResponse += HandleBalanceResponseSuccess;
        Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleBalanceResponseFailed;

        TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
        TJPlacement.OnContentReady += HandlePlacementContentReady;

        TJPlacement.OnContentShow += HandlePlacementContentShow;
        TJPlacement.OnVideoComplete += HandleVideoComplete;
    }

    void HandleEarnedCurrency(string currencyName, int amount)
    {
        if (amount > 0)
        {
            EventManager.fire(Constants.ZCEvent.TapjoyOfferWallComplete.ToString(), amount);
        }
    }

    void HandleVideoComplete(TJPlacement placement)
    {
        // After a reconnect the balance answer has already moved the tap action to preUserTapAction.
        if (userTapAction == Constants.Tapjoy_UserTapAction.None) userTapAction = preUserTapAction;
        if (userTapAction == Constants.Tapjoy_UserTapAction.TapOpenChest || userTapAction == Constants.Tapjoy_UserTapAction.TapWatchVideoForEnterTraining)
        {
            if (userTapAction == Constants.Tapjoy_UserTapAction.TapOpenChest)
            {
                EventManager.fire(Constants.ZCEvent.TapjoyOpenChestComplete.ToString());
            }
            else if (userTapAction == Constants.Tapjoy_UserTapAction.TapWatchVideoForEnterTraining)
            {
                EventManager.fire(Constants.ZCEvent.TapjoyWatchVideoForTrainingComplete.ToString());
            }

            userTapAction = Constants.Tapjoy_UserTapAction.None;
        }
    }

    private void HandleOnConnectFailure()
    {
        if (globalCallBack != null)
        {
            globalCallBack(Constants.Error.CanNotConnectToAdServer);
        }
    }

    void HandleBalanceResponseFailed(string errorMessage)
    {
#if UNITY_EDITOR
        Debug.Log("HandleBalanceResponseFailed " + errorMessage);
#endif

        GameUtils.Ins.ShowDialogCannotConnectToAdServer();


    }

    void HandleBalanceResponseSuccess(string currencyName, int balance)
    {
        if (detectChangeInBalance)
        {
            detectChangeInBalance = false;
            int changeInBalance = balance - PlayerSave.Ins.tapjoyBalance;
#if UNITY_EDITOR
            Debug.LogError("change in balance " + changeInBalance);
#endif
            if (userTapAction == Constants.Tapjoy_UserTapAction.TapFreeGold)
            {
                EventManager.fire(Constants.ZCEvent.TapjoyOfferWallComplete.ToString(), changeInBalance);
            }
            PlayerSave.Ins.tapjoyBalance = balance;
        }
        else
        {

            balanceInited = true;
            PlayerSave.Ins.tapjoyBalance = balance;

            if (userTapAction == Constants.Tapjoy_UserTapAction.TapFreeGold)
            {
                ShowPlacement(Constants.PlacementName.TapFreeGold);
            }
            else if (userTapAction == Constants.Tapjoy_UserTapAction.TapOpenChest || userTapAction == Constants.Tapjoy_UserTapAction.TapWatchVideoForEnterTraining)
            {
                ShowPlacement(Constants.PlacementName.TapOpenChest);
            }
        }

        preUserTapAction = userTapAction;
        userTapAction = Constants.Tapjoy_UserTapAction.None;

        Controller.Ins.SchedulePlayerSave();
    }

    private void ShowPlacement(Constants.PlacementName placementToShow, System.Action<Constants.Error> callBack = null)
    {
        TJPlacement tapjoyPlacement = FindPlacement(placementToShow);


        if (tapjoyPlacement.IsContentAvailable())
        {
            if (tapjoyPlacement.IsContentReady())
            {
                tapjoyPlacement.ShowContent();
            }
            else
            {
                requestViewWhenContentReady = placementToShow;
            }

        }
        else
        {
            if (callBack != null)
            {
                callBack(Constants.Error.Tapjoy_ContentNotAvailable);
            }
            else // just connected: show it once its content is ready
            {
                requestViewWhenContentReady = placementToShow;
            }
        }
    }

    internal void OnUserTapOpenChest(Action<Constants.Error> callBack)
    {
        globalCallBack = callBack;

        //no internet connection
        if (!Utils.IsInternetReachable())
        {
            callBack(Constants.Error.NoInternetConnection);
            return;
        }

        userTapAction = Constants.Tapjoy_UserTapAction.TapOpenChest;

        if(!isConnected)
        {
            //re connect
            Tapjoy.Connect(tapjoySdkKey);
            return;
        }

        if(isConnected)
        {
            ShowPlacement(Constants.PlacementName.TapOpenChest, callBack);
        }

    }

    void HandlePlacementContentShow(TJPlacement placement)
    {
        placement.RequestContent();
    }

    void HandlePlacementRequestFailure(TJPlacement placement, string error)
    {
    }


    void HandlePlacementContentReady(TJPlacement placement)
    {
        if (requestViewWhenContentReady != Constants.PlacementName.None && placement.GetName() == requestViewWhenContentReady.ToString())
        {
            placement.ShowContent();
            requestViewWhenContentReady = Constants.PlacementName.None;
        }
    }

    void HandleConnectSuccess()
    {

        isConnected = true;
		Tapjoy.GetCurrencyBalance ();

        TJPlacement p1 = TJPlacement.CreatePlacement(Constants.PlacementName.TapFreeGold.ToString());
        p1.RequestContent();
        TJPlacement p2 = TJPlacement.CreatePlacement(Constants.PlacementName.TapOpenChest.ToString());
        p2.RequestContent();
        listPlacements.Add(p1);
        listPlacements.Add(p2);
    }


    private TJPlacement FindPlacement(Constants.PlacementName name)
    {
        foreach (TJPlacement p in listPlacements)
        {
            if (p.GetName() == name.ToString())
            {
                return p;
            }
        }
        Debug.LogError("error");
        return null;
    }

    internal void OnUserTapFreeGold(Action<Constants.Error> callBack)
    {
        globalCallBack = callBack;

        //kiểm tra có net ko
        if (!Utils.IsInternetReachable())
        {
            callBack(Constants.Error.NoInternetConnection);
            return;
        }

        userTapAction = Constants.Tapjoy_UserTapAction.TapFreeGold;

        //chưa kết nối hoặc kết nối bị lỗi, thì connect lại
        if (!isConnected)
        {
            Tapjoy.Connect(tapjoySdkKey);
            return;
        }
        //đã kết nối
        if(isConnected)
        {
            if (!balanceInited)  //lấy số tiền player hiện có
            {
                Tapjoy.GetCurrencyBalance();
                return;
            }
            else //nếu đã lấy số tiền player hiện có rồi thì show luôn
            {
                ShowPlacement(Constants.PlacementName.TapFreeGold);
            }
        }
        
    }

    internal void TrackPurchaseGoogle(string receipt)
    {
        Tapjoy.TrackPurchaseInGooglePlayStore(receipt, null, null, null);
    }

    internal void TrackPurchaseApple()
    {
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            return;
        }

        if (userTapAction == Constants.Tapjoy_UserTapAction.None)
        {
            return;
        }

        if (userTapAction == Constants.Tapjoy_UserTapAction.TapFreeGold)
        {
            DialogMan.Ins.ShowWaiting(true);

            Invoker.invoke(() =>
            {
                GetCurrentBalance();
            }, 5f);

        }
    }


    public void OnUserTapWatchVideoForTraining(System.Action<Constants.Error> callBack)
    {
        globalCallBack = callBack;

        //kiểm tra có net ko
        if (!Utils.IsInternetReachable())
        {
            callBack(Constants.Error.NoInternetConnection);
            return;
        }

        userTapAction = Constants.Tapjoy_UserTapAction.TapWatchVideoForEnterTraining;

        //chưa kết nối hoặc kết nối bị lỗi, thì connect lại
        if (!isConnected)
        {
            Tapjoy.Connect(tapjoySdkKey);
            return;
        }

        //đã kết nối
        if (isConnected)
        {
            ShowPlacement(Constants.PlacementName.TapOpenChest, callBack);
        }
    }

    internal void TryFetchReward()
    {
        if (preUserTapAction == Constants.Tapjoy_UserTapAction.TapFreeGold)
        {
            userTapAction = preUserTapAction;
            GetCurrentBalance();
        }
    }
}
