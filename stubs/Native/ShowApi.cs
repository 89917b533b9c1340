// Stand-in for the native Android ad service class obey.quiet.ShowApi, reached through AndroidJavaClass.
// Videos are always watched to the end; ads, dialogs, shares, toasts and the video icon's place print one line to stdout.
using System;
using UnityEngine;

namespace obey.quiet
{
    public static class ShowApi
    {
        static string handleName;
        static bool iconShown;
        static float iconX, iconY, iconW, iconH;

        public static void init(object activity)
        {
        }

        public static void setHandleName(object activity, string name)
        {
            handleName = name;
        }

        public static void showFullAd(object activity, string type)
        {
            Console.WriteLine("[ad] full-screen ad " + type);
        }

        // Answers "1,<type>" (watched to the end) to the callback object's handleResult on the next frame.
        public static void showVideo(object activity, string type)
        {
            Console.WriteLine("[ad] video " + type + " watched");
            if (handleName != null)
                Engine.QueueMessage(handleName, "handleResult", "1," + type);
        }

        public static void showExitDialog(object activity, string msg)
        {
            Console.WriteLine("[exit dialog] " + msg);
        }

        public static void shareFb(object activity)
        {
            Console.WriteLine("[facebook] share");
        }

        public static void showAlertDialog(string msg)
        {
            Console.WriteLine("[toast] " + msg);
        }

        // x and y place the icon's centre in percent of the screen (from the bottom left, as touches are),
        // kept on screen; w or h 0 means the default 96 px.
        public static void showVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
        {
            iconShown = true;
            iconW = w > 0 ? w : 96;
            iconH = h > 0 ? h : 96;
            iconX = Math.Clamp(x / 100f * Engine.ScreenWidth, iconW / 2, Engine.ScreenWidth - iconW / 2);
            iconY = Math.Clamp(y / 100f * Engine.ScreenHeight, iconH / 2, Engine.ScreenHeight - iconH / 2);
            Console.WriteLine("[ad] video icon " + imgName + " at " + (int)iconX + " " + (int)iconY);
        }

        public static void hiddenVideoIcon()
        {
            iconShown = false;
        }

        public static bool checkVideoIconClick(float x, float y)
        {
            return iconShown && Math.Abs(x - iconX) <= iconW / 2 && Math.Abs(y - iconY) <= iconH / 2;
        }

        // Host side: forgets the callback object and the icon, for a fresh start.
        public static void Reset()
        {
            handleName = null;
            iconShown = false;
        }
    }
}
