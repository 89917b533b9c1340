// Plain stand-in of part of the Unity engine: Animator as a small state table the host sets up (AddState), with animation events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
    }

    public sealed class Animator : Behaviour
    {
        sealed class State { public string name, next; public float length; public AnimationEvent[] events; }

        readonly Dictionary<string, State> states = new Dictionary<string, State>();
        string currentName;
        State current => currentName != null && states.TryGetValue(currentName, out State s) ? s : null;
        float stateTime;
        int nextEvent, entries;

        // Host side: one state of the table. A state with length > 0 goes to `next` when it ends.
        public void AddState(string name, float length = 0, string next = "Idle", params AnimationEvent[] events)
        {
            var s = new State { name = name, length = length, next = next, events = events.OrderBy(e => e.time).ToArray() };
            states[name] = s;
            if (current == null || (name == "Idle" && current.name != "Idle" && stateTime == 0)) Enter(s);
        }

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name) { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        void Enter(State s) { currentName = s.name; stateTime = 0; nextEvent = 0; entries++; }

        public void SetTrigger(string name)
        {
            string state = name.StartsWith("Trigger") ? name.Substring("Trigger".Length) : name;
            if (states.TryGetValue(state, out State s)) Enter(s);
        }
        // No state of the table reads a parameter.
        public void SetFloat(string name, float value) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return current == null ? default : new AnimatorStateInfo { shortNameHash = StringToHash(current.name) };
        }

        // Time in the state advances with scaled time; events fire as their time passes; a timed state ends into its next state.
        internal void Advance(float dt)
        {
            if (current == null) return;
            State s = current;
            int entry = entries;
            stateTime += dt;
            float upTo = s.length > 0 ? Math.Min(stateTime, s.length) : stateTime;
            while (entry == entries && nextEvent < s.events.Length && s.events[nextEvent].time <= upTo + Time.Epsilon) Fire(s.events[nextEvent++]);
            if (entry == entries && s.length > 0 && stateTime >= s.length - Time.Epsilon && states.TryGetValue(s.next ?? "", out State n)) Enter(n);
        }

        void Fire(AnimationEvent e)
        {
            foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>()) Engine.CallMessage(mb, e.functionName, null, true);
        }
    }
}
