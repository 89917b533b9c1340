// Plain stand-in of part of the Unity engine: Object (identity, destroy, Instantiate as a deep copy) and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] int id = ++lastId;
        [NonSerialized] string objName = "";
        [NonSerialized] internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }
        // Unity's null: destroyed, or a component made with `new` and never attached.
        internal bool Dead => destroyed || (this is Component c && c.go == null);
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override int GetHashCode() => id;
        public override bool Equals(object o) => o is Object x ? this == x : o == null && this == null;

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null) return (object)b == null || b.Dead;
            if ((object)b == null) return a.Dead;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            Engine.destroyQueue.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child marks its whole root hierarchy as kept in this stub, whereas Unity accepts
            // only root objects, or components on them, and warns for any other.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T), false).Cast<T>().ToArray();

        public static Object Instantiate(Object original) => Clone(original, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Objects that are neither GameObjects nor components are copied shallowly here,
                // so reference fields such as lists stay shared with the original, whereas Unity
                // copies their serialized data.
                var copy = (Object)original.MemberwiseClone();
                copy.id = ++lastId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject dst = CopyTree(src, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            dst.name = src.name + "(Clone)";
            Transform t = dst.transform;
            if (parent != null) t.Attach(parent);
            else { t.position = src.transform.position; t.rotation = src.transform.rotation; }
            dst.GoLive(Engine.buildingPrefab > 0);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
            dst.activeSelf = src.activeSelf;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.components)
                if (c != src.transform) map[c] = dst.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in src.transform)
                CopyTree(child.gameObject, map).transform.Attach(dst.transform);
            return dst;
        }

        // Unity's serialization rule: engine types keep all their state; game types copy public fields.
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized) continue;
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    // Private fields of game types are never copied in this stub, even where Unity
                    // would keep one marked SerializeField.
                    if (!engine && (f.IsInitOnly || !f.IsPublic || !Serializable(f.FieldType))) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map, engine));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)
                || (t.IsValueType && t.Assembly == typeof(Object).Assembly) || (!typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false));
        }

        static object CloneValue(object v, Dictionary<object, object> map, bool engine)
        {
            switch (v)
            {
                case null: case string: case ValueType: return v;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                case Delegate d:
                    var parts = d.GetInvocationList().Select(x => x.Target != null && map.TryGetValue(x.Target, out object nt)
                        ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x);
                    return Delegate.Combine(parts.ToArray());
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map, engine), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) list.Add(CloneValue(x, map, engine));
                    return list;
                case IDictionary dict:
                    var nd = (IDictionary)Activator.CreateInstance(v.GetType());
                    foreach (DictionaryEntry e in dict) nd[e.Key] = CloneValue(e.Value, map, engine);
                    return nd;
            }
            Type type = v.GetType();
            if (type.Assembly != typeof(Object).Assembly && !type.IsDefined(typeof(SerializableAttribute), false)) return engine ? v : null;
            object copy;
            try { copy = Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
