using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // Helpers for the scene and prefab builders: plain objects, texts, buttons and images.
    public static class Build
    {
        public static GameObject Go(string name, Transform parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent);
            if (!active)
                go.SetActive(false);
            return go;
        }

        // An object with a Text and the game's CText wrapper.
        public static Text Txt(string name, Transform parent, string text = "")
        {
            GameObject go = Go(name, parent);
            Text t = go.AddComponent<Text>();
            t.text = text;
            go.AddComponent<CText>();
            return t;
        }

        // The CText of a Txt object.
        public static CText Cx(string name, Transform parent, string text = "")
        {
            return Txt(name, parent, text).GetComponent<CText>();
        }

        public static Button Btn(string name, Transform parent)
        {
            GameObject go = Go(name, parent);
            go.AddComponent<Image>();
            return go.AddComponent<Button>();
        }

        public static Image Img(string name, Transform parent)
        {
            return Go(name, parent).AddComponent<Image>();
        }
    }
}
