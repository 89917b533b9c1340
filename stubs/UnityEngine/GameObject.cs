// Plain stand-in of part of the Unity engine: GameObject (components, activation, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool template, keepOnLoad;
        [NonSerialized] RectTransform rt;
        public bool activeSelf { get; internal set; } = true;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true)
        {
            if (Engine.buildingPrefab == 0) GoLive(false);
        }
        internal GameObject(string name, bool raw)
        {
            this.name = name;
            template = true;
            // Every object, including one built with new, gets a RectTransform in this stub,
            // whereas Unity gives a plain GameObject an ordinary Transform.
            rt = new RectTransform();
            Attach(rt);
        }

        public Transform transform => rt;
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // Makes a freshly built tree live (or keeps it a template): registers its components, makes it a root, runs Awake/OnEnable.
        internal void GoLive(bool asTemplate)
        {
            SetTemplate(asTemplate);
            if (asTemplate) return;
            if (transform.parent == null && !Engine.roots.Contains(this)) Engine.roots.Add(this);
            Engine.SyncTree(this);
        }
        void SetTemplate(bool v)
        {
            template = v;
            if (!v) foreach (Component c in components) Engine.Register(c);
            foreach (Transform child in transform) child.gameObject.SetTemplate(v);
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (!template) { Engine.Register(c); (c as MonoBehaviour)?.Sync(); }
            return c;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (!template) Engine.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transform;
            return Attach((Component)Activator.CreateInstance(type, true));
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).FirstOrDefault();
        // This object and its descendants, depth-first; inactive ones (and what is below them) only when asked.
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Tree(includeInactive)) yield return g;
        }

        // As UnitySendMessage: a receiver is required.
        internal void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy || destroyed) return;
            bool received = false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.CallMessage(mb, methodName, value, true);
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split('/', 2);
                foreach (GameObject root in Engine.roots.ToList())
                    if (root.name == parts[0] && root.activeInHierarchy && !root.destroyed)
                    {
                        Transform t = root.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return Engine.LiveObjects(false).FirstOrDefault(g => g.name == name);
        }
    }
}
