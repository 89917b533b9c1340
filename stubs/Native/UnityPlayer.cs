// Stand-in for the Android player class com.unity3d.player.UnityPlayer and its current activity.
using System;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static readonly Activity currentActivity = new Activity();
    }

    public class Activity
    {
        public class Window
        {
        }

        readonly Window window = new Window();

        public Window getWindow()
        {
            return window;
        }

        public void showPromoActivity()
        {
            Console.WriteLine("[promo] promotion screen");
        }
    }
}
