// Plain stand-in of part of the Unity engine: AndroidJavaClass/AndroidJavaObject, dispatched by reflection to the C# class named like the Java class.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        internal readonly Type type;
        internal readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            type = Find(className);
            if (type == null || GetType() == typeof(AndroidJavaClass)) return;
            try { instance = Activator.CreateInstance(type, Unwrap(args)); }
            catch (Exception e) { Debug.LogException(e); }
        }
        internal AndroidJavaObject(object wrapped)
        {
            instance = wrapped;
            type = wrapped.GetType();
            className = type.FullName.Replace('+', '$');
        }

        static Type Find(string javaName)
        {
            string name = javaName.Replace('$', '+');
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
        }

        static object[] Unwrap(object[] args) => (args ?? new object[0]).Select(a => a is AndroidJavaObject j ? j.instance : a).ToArray();

        static object Convert(object v, Type to)
        {
            if (to == typeof(void) || to == typeof(object)) return v;
            if (v == null) return to.IsValueType ? Activator.CreateInstance(to) : null;
            if (typeof(AndroidJavaObject).IsAssignableFrom(to)) return v as AndroidJavaObject ?? new AndroidJavaObject(v);
            if (to.IsInstanceOfType(v)) return v;
            return System.Convert.ChangeType(v, to);
        }

        object Invoke(string methodName, bool isStatic, object[] args, Type result)
        {
            // A class that can't be found here, or a method or static field that can't be found
            // below, is logged and gives the result type's default, where Unity throws an
            // AndroidJavaException.
            if (type == null) { Debug.LogError("AndroidJavaObject: java.lang.ClassNotFoundException: " + className); return Convert(null, result); }
            object[] a = Unwrap(args);
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            MethodInfo m = type.GetMethods(flags).Where(x => x.Name == methodName && x.GetParameters().Length == a.Length)
                .OrderByDescending(x => x.GetParameters().Zip(a, (p, v) => v == null || p.ParameterType.IsInstanceOfType(v)).Count(ok => ok))
                .FirstOrDefault();
            if (m == null) { Debug.LogError("AndroidJavaObject: java.lang.NoSuchMethodError: " + className + "." + methodName); return Convert(null, result); }
            object[] conv = m.GetParameters().Select((p, i) => Convert(a[i], p.ParameterType)).ToArray();
            try { return Convert(m.Invoke(isStatic ? null : instance, conv), result); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
        }

        object StaticField(string fieldName, Type result)
        {
            if (type == null) { Debug.LogError("AndroidJavaObject: java.lang.ClassNotFoundException: " + className); return Convert(null, result); }
            var flags = BindingFlags.Public | BindingFlags.Static;
            FieldInfo f = type.GetField(fieldName, flags);
            if (f != null) return Convert(f.GetValue(null), result);
            PropertyInfo p = type.GetProperty(fieldName, flags);
            if (p != null) return Convert(p.GetValue(null), result);
            Debug.LogError("AndroidJavaObject: java.lang.NoSuchFieldError: " + className + "." + fieldName);
            return Convert(null, result);
        }

        public void Call(string methodName, params object[] args) => Invoke(methodName, false, args, typeof(void));
        public T Call<T>(string methodName, params object[] args) => (T)Invoke(methodName, false, args, typeof(T));
        public void CallStatic(string methodName, params object[] args) => Invoke(methodName, true, args, typeof(void));
        public T CallStatic<T>(string methodName, params object[] args) => (T)Invoke(methodName, true, args, typeof(T));
        public T GetStatic<T>(string fieldName) => (T)StaticField(fieldName, typeof(T));
        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Dispose releases the reference to the
        /// Java object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
