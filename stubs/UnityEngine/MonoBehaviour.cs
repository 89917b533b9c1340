// Plain stand-in of part of the Unity engine: MonoBehaviour life cycle state, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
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
        public void CancelInvoke() => CancelInvoke(null);
        public void CancelInvoke(string methodName) =>
            Engine.timers.ForEach(t => { if (t.owner == (object)this && (methodName == null || t.method == methodName)) t.cancelled = true; });
        public bool IsInvoking() => IsInvoking(null);
        public bool IsInvoking(string methodName) =>
            Engine.timers.Exists(t => !t.cancelled && t.owner == (object)this && (methodName == null || t.method == methodName));

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, false);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, null);
            return Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Stop(c => c.stack.Count > 0 && c.root == routine);
        public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);
        public void StopCoroutine(string methodName) => Stop(c => c.method == methodName);
        public void StopAllCoroutines() => Stop(c => true);
        void Stop(Predicate<Coroutine> which) => Engine.coroutines.ForEach(c => { if (c.owner == (object)this && which(c)) c.done = true; });

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + waitTime;
                return Time.realtimeSinceStartup < until - Time.Epsilon;
            }
        }
    }
}
