// Plain stand-in of part of the Unity engine: Resources (host prefabs, text files, blank art), asset types, AudioSource and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> blanks = new Dictionary<(string, Type), Object>();
        static readonly Type[] art = { typeof(Sprite), typeof(Font), typeof(AudioClip), typeof(Material), typeof(Texture2D) };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab = Engine.Template(path);
            if (prefab != null)
            {
                if (systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
                if (typeof(Component).IsAssignableFrom(systemTypeInstance)) return prefab.GetComponent(systemTypeInstance);
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in new[] { ".json", ".txt", ".bytes" })
                {
                    string file = Path.Combine(Engine.ResourcesPath, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
            // A Sprite, Font, AudioClip, Material or Texture2D path with no asset still gives a
            // blank object named after the path, kept per path and type, where Unity's
            // Resources.Load gives null.
            Type kind = art.FirstOrDefault(t => t == systemTypeInstance);
            if (kind == null) return null;
            if (!blanks.TryGetValue((path, kind), out Object blank))
            {
                string n = Path.GetFileName(path);
                blank = (Object)Activator.CreateInstance(kind, true);
                blank.name = n;
                blanks[(path, kind)] = blank;
            }
            return blank;
        }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.FindAll(typeof(T), true).Cast<T>().ToArray();
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
    }

    public sealed class Font : Object { }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c) { }
    }

    // No network exists: file:// reads the file. The file server's stand-in: while online, any other address reads the
    // file named by the address's part after its last '/' or '=' from the folder that WWW_FOLDER names; else an error.
    public class WWW
    {
        public string error { get; }
        public byte[] bytes { get; } = new byte[0];
        /// <summary>
        /// Always true, as the file is read in the constructor, unlike Unity's WWW, which downloads
        /// in the background until it is done.
        /// </summary>
        public bool isDone => true;
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture => new Texture2D();
        public WWW(string url)
        {
            string folder = Environment.GetEnvironmentVariable("WWW_FOLDER");
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath
                : Engine.Online && !string.IsNullOrEmpty(folder) ? Path.Combine(folder, url.Substring(url.LastIndexOfAny(new[] { '/', '=' }) + 1)) : null;
            if (path == null)
            {
                error = "no network";
                return;
            }
            try { bytes = File.ReadAllBytes(path); }
            catch (Exception e) { error = e.Message; }
        }
    }
}
