// Plain stand-in of part of the Unity engine: legacy Analytics. There is no analytics service, so events go nowhere.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) { }
    }
}
