/*
 * Lazily created singleton that translates keys through the dictionary loaded for the current
 * language. The language changes whenever the ChangeLanguage event fires with a
 * Constants.LanguageName payload; until then curLanName holds the enum's default.
 */
using System.Collections.Generic;
using UnityEngine;

public class Language
{
    private static Language ins;
    Constants.LanguageName curLanName;

    public Language()
    {
        EventManager.registerIfNotRegister(Constants.ZCEvent.ChangeLanguage.ToString(), (object languageName) =>
        {
            curLanName = (Constants.LanguageName)languageName;
        });
    }

    public static Language Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new Language();
            }
            return ins;
        }
    }

    public string Translate(string key)
    {
        var idic = GetLanguageDictionary();
        if (idic == null || key == null || !idic.ContainsKey(key))
        {
            // A missing dictionary, a null key or an unknown key all return the key unchanged.
            return key;
        }
        return idic[key];
    }

    Dictionary<string, string> GetLanguageDictionary()
    {
        return ResourceLoader.Ins.GetLanguageDictionary(this.curLanName);
    }

}
