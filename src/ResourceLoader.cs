using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads and caches resources. On its boot object it hands the sound clips ("Sound/<ZCSound>")
/// to SoundPlayer and then fires ResourceLoaded.
/// </summary>
public class ResourceLoader : MonoBehaviour
{
    static ResourceLoader ins;
    public static ResourceLoader Ins
    {
        get { return ins; }
    }

    Dictionary<string, UnityEngine.Object> cache = new Dictionary<string, UnityEngine.Object>();
    // No language file is shipped, so Translate falls back to the key.
    Dictionary<string, string> languageDictionary = new Dictionary<string, string>();

    void Awake()
    {
        if (ins == null)
        {
            ins = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Runs after every boot object's Awake, so SoundPlayer.Ins is set.
    /// </summary>
    void Start()
    {
        if (ins != this)
        {
            return;
        }
        Dictionary<string, AudioClip> dicSound = new Dictionary<string, AudioClip>();
        foreach (string sound in Enum.GetNames(typeof(Constants.ZCSound)))
        {
            dicSound[sound] = Load<AudioClip>("Sound/" + sound, true);
        }
        SoundPlayer.Ins.initSound(dicSound);
        // Pooled, so the in-mission HUD that registers later gets it too.
        EventManager.fire(Constants.ZCEvent.ResourceLoaded.ToString(), null, true);
    }

    public T Load<T>(string path, bool isCache = false) where T : UnityEngine.Object
    {
        string key = typeof(T).Name + ":" + path;
        UnityEngine.Object res;
        if (cache.TryGetValue(key, out res))
        {
            return res as T;
        }
        T loaded = Resources.Load<T>(path);
        if (isCache && loaded != null)
        {
            cache[key] = loaded;
        }
        return loaded;
    }

    /// <summary>
    /// A ZCResName key: the prefab at "Misc/<key>", or a font for the Font_ keys.
    /// </summary>
    public UnityEngine.Object GetMiscResource(string name)
    {
        if (name.StartsWith("Font_"))
        {
            return Load<Font>("Misc/" + name, true);
        }
        return Load<UnityEngine.Object>("Misc/" + name, true);
    }

    public Dictionary<string, string> GetLanguageDictionary(Constants.LanguageName lan)
    {
        return languageDictionary;
    }
}
