// Plain stand-in of part of the Unity engine: MonoBehaviour life cycle state, Invoke and coroutines.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, onEnabled, started;

        // Brings the messages up to date with the activation state: Awake once, then OnEnable/OnDisable on changes.
        internal void Sync()
        {
            if (go == null || go.template || destroyed) return;
            if (!awoken && go.activeInHierarchy) { awoken = true; Engine.CallMessage(this, "Awake"); }
            bool want = !destroyed && go.activeInHierarchy && enabled;
            if (want && !onEnabled) { onEnabled = true; Engine.CallMessage(this, "OnEnable"); }
            else if (!want && onEnabled) { onEnabled = false; Engine.CallMessage(this, "OnDisable"); }
            if (!go.activeInHierarchy) Engine.coroutines.ForEach(c => { if (c.owner == (object)this) c.done = true; });
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        public void CancelInvoke(string methodName) =>
            Engine.timers.ForEach(t => { if (t.owner == (object)this && t.method == methodName) t.cancelled = true; });

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, false);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, null);
            return Engine.StartCoroutine(this, routine);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame { }
}
