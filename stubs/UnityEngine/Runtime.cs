// Plain stand-in of part of the Unity engine: Time, Screen, Application and Debug.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static double t, unscaled;
        public static float time => (float)t;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup => (float)unscaled;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        // Timers compare against this, so that 30 steps of 1/30 s count as one second.
        internal const float Epsilon = 1e-4f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            t += (double)dt * timeScale;
            unscaled += dt;
        }
        internal static void Reset()
        {
            t = unscaled = 0;
            deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }


    public static class Screen
    {
        public static int width => Engine.ScreenWidth;
        public static int height => Engine.ScreenHeight;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability =>
            Engine.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }
    }

    public static class Debug
    {
        static void Write(string kind, object message) =>
            Console.Error.WriteLine(kind + (message?.ToString() ?? "Null").Replace("\r", "").Replace("\n", " | "));
        public static void Log(object message) => Write("", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception e) =>
            Write("Error: ", e.GetType().Name + ": " + e.Message + " " + string.Join(" ", (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).Where(l => !l.StartsWith("at System.Reflection") && !l.StartsWith("at InvokeStub_")).Take(3)));
    }
}
