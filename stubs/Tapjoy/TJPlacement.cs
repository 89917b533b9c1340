// Stand-in for the Tapjoy SDK's TJPlacement (a named ad placement). Content is ready on the frame after
// RequestContent; showing the video placement (TapOpenChest) completes the video on the next frame.
using System;

namespace TapjoyUnity
{
    public class TJPlacement
    {
        public static event Action<TJPlacement, string> OnRequestFailure;
        public static event Action<TJPlacement> OnContentReady;
        public static event Action<TJPlacement> OnContentShow;
        public static event Action<TJPlacement> OnVideoComplete;

        const string VideoPlacement = "TapOpenChest";
        readonly string name;
        bool ready;

        TJPlacement(string name)
        {
            this.name = name;
        }

        public static TJPlacement CreatePlacement(string name)
        {
            return new TJPlacement(name);
        }

        public string GetName()
        {
            return name;
        }

        public void RequestContent()
        {
            Tapjoy.Later(() =>
            {
                if (!UnityEngine.Engine.Online)
                {
                    OnRequestFailure?.Invoke(this, "offline");
                    return;
                }
                // Tapjoy also raises OnRequestSuccess before OnContentReady; this stub has no such
                // event.
                ready = true;
                OnContentReady?.Invoke(this);
            });
        }

        public bool IsContentAvailable()
        {
            return ready;
        }

        public bool IsContentReady()
        {
            return ready;
        }

        public void ShowContent()
        {
            if (!ready)
                return;
            ready = false;
            OnContentShow?.Invoke(this);
            if (name == VideoPlacement)
                Tapjoy.Later(() => OnVideoComplete?.Invoke(this));
        }

        internal static void Reset()
        {
            OnRequestFailure = null;
            OnContentReady = null;
            OnContentShow = null;
            OnVideoComplete = null;
        }
    }
}
