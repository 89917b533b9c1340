// Stand-in for the Tapjoy SDK (TapjoyUnity.Tapjoy: connection, currency balance, purchase tracking).
// Answers come on the next frame; Connect fails while the host is offline.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public static event Action OnConnectSuccess;
        public static event Action OnConnectFailure;
        public static event Action<string, int> OnEarnedCurrency;
        public static event Action<string, int> OnGetCurrencyBalanceResponse;
        public static event Action<string> OnGetCurrencyBalanceResponseFailure;

        static List<(int, Action)> later = new List<(int, Action)>();

        // Runs the action `frames` frames later.
        internal static void Later(Action action, int frames = 1)
        {
            Engine.FrameTick -= Tick;
            Engine.FrameTick += Tick;
            later.Add((Time.frameCount + frames - 1, action));
        }

        static void Tick()
        {
            List<(int, Action)> due = later.FindAll(a => a.Item1 < Time.frameCount);
            later.RemoveAll(due.Contains);
            foreach ((int, Action) a in due)
                a.Item2();
        }

        public static void Connect(string sdkKey)
        {
            Later(() =>
            {
                if (Engine.Online)
                    OnConnectSuccess?.Invoke();
                else
                    OnConnectFailure?.Invoke();
            });
        }

        // Answers two frames later, so placements requested on connection are ready by then.
        public static void GetCurrencyBalance()
        {
            Later(() =>
            {
                // The service holds no currency.
                if (Engine.Online)
                    OnGetCurrencyBalanceResponse?.Invoke("Gold", 0);
                else
                    OnGetCurrencyBalanceResponseFailure?.Invoke("offline");
            }, 2);
        }

        public static void TrackPurchaseInGooglePlayStore(string skuDetails, string purchaseData, string dataSignature, string campaignId)
        {
        }

        // Host side: no listeners, no pending answers, for a fresh start.
        public static void Reset()
        {
            OnConnectSuccess = null;
            OnConnectFailure = null;
            OnEarnedCurrency = null;
            OnGetCurrencyBalanceResponse = null;
            OnGetCurrencyBalanceResponseFailure = null;
            later.Clear();
            TJPlacement.Reset();
        }
    }
}
