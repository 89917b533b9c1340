/*
 * Boots the game inside a bare Unity host, then drives it with typed text commands. Boot clears
 * the game's state, registers the scene and prefab builders, creates the objects that persist
 * across scene loads, loads "Menu" and steps one second. Run captures console output around Exec,
 * which routes each command to stepping, input injection or the Show report. Find and Search look
 * up active objects by name or path for the commands and for the Blocker cover check. The only
 * mutable state here is sceneName, which the sceneLoaded handler that Boot attaches keeps current.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    // Unity's part of a start: a fresh "domain", the builders, the first scene's objects, the frame loop at a
    // fixed step, and the typed commands.
    public static class GameHost
    {
        /// <summary>
        /// Each Engine.Step in Wait advances by this step, so one second is 30 steps.
        /// </summary>
        public const float FrameStep = 1f / 30;
        /// <summary>
        /// Set by OnSceneLoaded and printed by Show; it stays empty until a scene-loaded event
        /// fires.
        /// </summary>
        static string sceneName = string.Empty;

        public static void Boot()
        {
            Engine.Reset();
            // Runs before the Register calls below, so that the builders that read
            // Configurator.Ins see state rebuilt by this boot.
            ResetGameStatics();
            LeanTween.reset();
            obey.quiet.ShowApi.Reset();
            obey.quiet.PayApi.Reset();
            TapjoyUnity.Tapjoy.Reset();
            // Removing the handler before adding it keeps exactly one subscription when Boot runs
            // more than once; removing a handler that is not attached does nothing.
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
            // Each Register call hands builders to Engine, keyed by a scene name or a prefab path;
            // "Menu" must be registered before the LoadScene below.
            MenuScene.Register();
            ShopScreens.Register();
            StoreScreens.Register();
            MissionScene.Register();
            ZombieScene.Register();
            // The first scene's objects; they live across scene loads.
            BootObject<Invoker>();
            BootObject<ResourceLoader>();
            BootObject<Pool>();
            BootObject<SoundPlayer>();
            BootObject<Controller>();
            BootObject<SceneHandler>();
            // DialogMan's Awake needs the scene's Canvas, as in the first scene: it wakes once "Menu" is built.
            GameObject dialogMan = BootObject<DialogMan>(false);
            BootObject<TapjoyHandler>();
            SceneManager.LoadScene("Menu");
            dialogMan.SetActive(true);
            // One second at FrameStep is 30 steps, which lets the loaded scene run its first
            // frames before Boot returns.
            Wait(1);
        }

        /// <summary>
        /// The active state is set before AddComponent, so on an inactive object the component's
        /// Awake is put off until the object is activated.
        /// </summary>
        static GameObject BootObject<T>(bool active = true) where T : MonoBehaviour
        {
            GameObject go = new GameObject(typeof(T).Name);
            UnityEngine.Object.DontDestroyOnLoad(go);
            go.SetActive(active);
            go.AddComponent<T>();
            return go;
        }

        static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            sceneName = scene.name;
        }

        // Every static field of the game back to its default, then every type initializer run again.
        static void ResetGameStatics()
        {
            // Generic type definitions are skipped because their static fields cannot be read or
            // set without type arguments; compiler-generated types are also left out.
            Type[] types = typeof(Controller).Assembly.GetTypes()
                .Where(t => !t.IsGenericTypeDefinition && !t.IsDefined(typeof(CompilerGeneratedAttribute), false)).ToArray();
            foreach (Type t in types)
            {
                // DeclaredOnly makes each field visit its declaring type only, so inherited
                // statics are not reset twice.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Consts and readonly fields are kept. Every other field gets its type's
                    // default: an int becomes 0, a struct becomes a zeroed instance, and a
                    // reference becomes null.
                    if (!f.IsLiteral && !f.IsInitOnly)
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
            }
            // TypeInitializer.Invoke no longer runs an initializer that already ran: call it from emitted code.
            foreach (Type t in types.Where(t => t.TypeInitializer != null))
            {
                // Owning the method by the type's module with skipVisibility true lets the emitted
                // call reach the type's private static constructor.
                DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
                ILGenerator il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, t.TypeInitializer);
                il.Emit(OpCodes.Ret);
                // The initializers run in GetTypes order, and only after every field above has
                // been cleared.
                rerun.Invoke(null, null);
            }
        }

        public static void Wait(float seconds)
        {
            // Rounds the time to whole steps, with at least one step. For example, 0.1 s is 3
            // steps, 0 or a negative value is 1 step, and 2 * FrameStep is 2 steps.
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameStep));
            for (int i = 0; i < frames; i++)
                Engine.Step(FrameStep);
        }

        // One typed command; returns what it prints, including the stand-ins' lines.
        public static string Run(string command)
        {
            // With a count of 3, the last part keeps the rest of the line. "drag AimArea 10 5"
            // splits into "drag", "AimArea" and "10 5".
            string[] p = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0)
                return string.Empty;
            // Everything the command writes to Console is collected in captured. The finally block
            // puts the old writer back even if Exec throws, and the exception still propagates.
            TextWriter stdout = Console.Out;
            StringWriter captured = new StringWriter();
            Console.SetOut(captured);
            string result;
            try
            {
                result = Exec(p);
            }
            finally
            {
                Console.SetOut(stdout);
            }
            // The printed lines come first, followed by Exec's own message, which is empty on
            // success.
            return captured + result;
        }

        /// <summary>
        /// Returns part i parsed with the invariant culture, or null if that part is missing or not
        /// a number; "1.5" parses, but "1,5" does not.
        /// </summary>
        static float? Num(string[] p, int i)
        {
            float v;
            return p.Length > i && float.TryParse(p[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : null;
        }

        /// <summary>
        /// Returns an error line, or empty on success. "show" and "wait" return directly, while
        /// every other successful command falls through to a two-step Wait, and errors return
        /// before any step.
        /// </summary>
        static string Exec(string[] p)
        {
            string cmd = p[0];
            if (cmd == "show")
                return Show();
            if (cmd == "wait")
            {
                if (Num(p, 1) == null)
                    return "usage: wait SECONDS\n";
                Wait(Num(p, 1).Value);
                return string.Empty;
            }
            if (cmd == "offline" || cmd == "online")
                Engine.Online = cmd == "online";
            else if (cmd == "touch")
            {
                if (Num(p, 1) == null || Num(p, 2) == null)
                    return "usage: touch X Y\n";
                Engine.Touch(new Vector2(Num(p, 1).Value, Num(p, 2).Value));
            }
            else if (cmd == "key")
            {
                KeyCode key;
                // The parse ignores case, so "space" gives KeyCode.Space.
                if (p.Length < 2 || !Enum.TryParse(p[1], true, out key))
                    return "unknown key: " + (p.Length > 1 ? p[1] : string.Empty) + "\n";
                Engine.KeyDown(key);
            }
            else if (cmd == "tap" || cmd == "hold" || cmd == "release" || cmd == "drag" || cmd == "type")
            {
                if (p.Length < 2)
                    return "usage: " + cmd + " PATH\n";
                GameObject go = Find(p[1]);
                if (go == null)
                    return "no active object: " + p[1] + "\n";
                // drag needs the first word of the third part to be a number; DY is optional.
                if (cmd == "drag" && Num((p.Length > 2 ? p[2] : string.Empty).Split(' '), 0) == null)
                    return "usage: drag PATH DX [DY]\n";
                // type and release skip the cover check, so a held control can still be released
                // after a cover appears. tap, hold and drag must pass Blocker first.
                string error = cmd == "type" || cmd == "release" ? null : Blocker(go);
                if (error == null)
                    error = Act(cmd, go, p.Length > 2 ? p[2] : string.Empty);
                if (error != null)
                    return error;
            }
            else
                return "unknown command: " + cmd + "\n";
            // Two steps give the injected input time to take effect before the next command or
            // show.
            Wait(2 * FrameStep);
            return string.Empty;
        }

        // As Unity's UI raycast: the waiting overlay, and the blocker behind open dialogs, cover what lies below them;
        // the HUD's lock covers the HUD's controls drawn before it.
        static string Blocker(GameObject go)
        {
            // The covers are checked in this order, and the first one found active wins. Find
            // returns only active objects, so an inactive cover is skipped.
            foreach (string cover in new[] { "Waiting", "btnBlock", "LockHUD" })
            {
                GameObject c = Find(cover);
                // Waiting and btnBlock cover any object outside their own parent layer, so dialogs
                // under DialogLayer stay reachable while btnBlock is on. LockHUD covers only the
                // siblings drawn before it.
                if (c != null && (cover == "LockHUD" ? DrawnBefore(go.transform, c.transform) : !go.transform.IsChildOf(c.transform.parent)))
                    return go.name + " is covered by " + cover + "\n";
            }
            return null;
        }

        /// <summary>
        /// Walks cover's siblings in order. It returns true if t lies under a sibling that comes
        /// before cover, and false once it reaches cover. Under IngameHUD, LockHUD is created after
        /// btnFire but before HPAndArmor, so btnFire counts as covered and HPAndArmor does not.
        /// </summary>
        static bool DrawnBefore(Transform t, Transform cover)
        {
            foreach (Transform sibling in cover.parent)
            {
                if (sibling == cover)
                    return false;
                if (t.IsChildOf(sibling))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null on success or an error line. A single PointerEventData with no EventSystem
        /// is shared by every handler call.
        /// </summary>
        static string Act(string cmd, GameObject go, string arg)
        {
            PointerEventData e = new PointerEventData(null);
            Component[] components = go.GetComponents<Component>();
            switch (cmd)
            {
                case "tap":
                    Button button = go.GetComponent<Button>();
                    Toggle toggle = go.GetComponent<Toggle>();
                    // A Button takes precedence over a Toggle, and the raw pointer handlers are
                    // only the fallback. onClick.Invoke does not check interactable itself, so the
                    // check above it does.
                    if (button != null)
                    {
                        if (!button.interactable)
                            return go.name + " is not interactable\n";
                        button.onClick.Invoke();
                    }
                    else if (toggle != null)
                        toggle.isOn = true;
                    else
                    {
                        foreach (IPointerDownHandler h in components.OfType<IPointerDownHandler>())
                            h.OnPointerDown(e);
                        // The fallback sends pointer-down then pointer-up to the same components,
                        // as a press followed by a release.
                        foreach (IPointerUpHandler h in components.OfType<IPointerUpHandler>())
                            h.OnPointerUp(e);
                    }
                    break;
                case "hold":
                    foreach (IPointerDownHandler h in components.OfType<IPointerDownHandler>())
                        h.OnPointerDown(e);
                    break;
                case "release":
                    foreach (IPointerUpHandler h in components.OfType<IPointerUpHandler>())
                        h.OnPointerUp(e);
                    break;
                case "drag":
                    string[] dxy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    // "10 5" gives a delta of (10, 5), and "10" gives (10, 0).
                    e.delta = new Vector2(float.Parse(dxy[0], CultureInfo.InvariantCulture), dxy.Length > 1 ? float.Parse(dxy[1], CultureInfo.InvariantCulture) : 0);
                    foreach (IDragHandler h in components.OfType<IDragHandler>())
                        h.OnDrag(e);
                    break;
                case "type":
                    // Uses the object's own Text, or else the first Text found below it, and
                    // writes the string straight into it.
                    Text text = go.GetComponent<Text>() ?? go.GetComponentInChildren<Text>();
                    if (text == null)
                        return go.name + " has no text\n";
                    text.text = arg;
                    break;
            }
            return null;
        }

        // The active scene, the visible screens under the Canvas with their texts, open dialogs, the top menu.
        public static string Show()
        {
            // Starts with the name recorded by OnSceneLoaded.
            StringBuilder sb = new StringBuilder("Scene: " + sceneName + "\n");
            foreach (GameObject root in Engine.Roots())
            {
                if (!root.activeInHierarchy)
                    continue;
                // Each active root other than Canvas becomes one section, printed only if it has
                // text or controls.
                if (root.name != "Canvas")
                {
                    Section(sb, root.name, root.transform, null, false);
                    continue;
                }
                // DialogLayer is passed to Section as the branch to skip, so dialogs are listed
                // once each, below the screens.
                Transform dialogs = root.transform.FindDeepChild("DialogLayer");
                foreach (Transform screen in root.transform)
                {
                    // Screens whose name contains "Scene" get a header even when they hold nothing
                    // to list.
                    if (screen.gameObject.activeInHierarchy && screen != dialogs)
                        Section(sb, screen.name, screen, dialogs, screen.name.Contains("Scene"));
                }
                if (dialogs == null || !dialogs.gameObject.activeInHierarchy)
                    continue;
                foreach (Transform dialog in dialogs)
                {
                    // Each active dialog except the btnBlock cover gets its own section.
                    if (dialog.gameObject.activeInHierarchy && dialog.name != "btnBlock")
                        Section(sb, "open dialog " + dialog.name, dialog, null, true);
                }
            }
            // What the camera sees of the 3D scene, since nothing is drawn.
            Camera cam = Camera.main;
            // Camera.main finds the camera tagged MainCamera, so this part appears only while a
            // mission-style player exists.
            if (cam != null)
            {
                // Zombies are listed only while their HP is above 0, and every Bia object is
                // listed as a civilian or a soldier.
                string seen = string.Concat(UnityEngine.Object.FindObjectsOfType<BaseZombie>().Where(z => z.GetCurrentHP() > 0)
                    .Select(z => Bearing(cam.transform, z.transform, "zombie " + z.name.Replace("(Clone)", "")))
                    .Concat(UnityEngine.Object.FindObjectsOfType<Bia>().Select(b => Bearing(cam.transform, b.transform, b.IsCivilian() ? "civilian" : "soldier"))));
                if (seen.Length > 0)
                    sb.Append("== In view (drag AimArea 10 px a degree at the default sensitivity) ==\n" + seen);
            }
            TopMenu top = TopMenu.Ins;
            // The top menu line is added only while TopMenu.Ins exists and is active.
            if (top != null && top.gameObject.activeInHierarchy)
                sb.Append("Top menu: cash " + top.txtDollar.GetText() + ", gold " + top.txtGold.GetText() + ", " + top.txtRank.GetText() + "\n");
            return sb.ToString();
        }

        // Where a target's body lies from the aim, in degrees right and up, and how far away it is.
        static string Bearing(Transform cam, Transform target, string what)
        {
            // Aims at the child named "Body" when there is one, otherwise at the target itself.
            Transform body = target.Find("Body") ?? target;
            // Builds right and up axes from the camera's forward. For a forward of (0, 0, 1), r is
            // (1, 0, 0) and u is (0, 1, 0).
            Vector3 d = body.position - cam.position, f = cam.forward, r = Vector3.Cross(Vector3.up, f), u = Vector3.Cross(f, r);
            Func<Vector3, float> dot = v => d.x * v.x + d.y * v.y + d.z * v.z;
            // Each angle is atan2 of the sideways offset over the forward offset. For d = (10, 0,
            // 10) with that forward, the result is 45° right, 0° up and 14 m; negative values mean
            // left or down.
            Func<float, float> deg = a => (float)Math.Round(Math.Atan2(a, dot(f)) * 180 / Math.PI);
            return "  " + what + ": " + deg(dot(r)) + "° right, " + deg(dot(u)) + "° up, " + Math.Round(Math.Sqrt(d.sqrMagnitude)) + " m\n";
        }

        static void Section(StringBuilder sb, string title, Transform t, Transform skip, bool always)
        {
            StringBuilder lines = new StringBuilder();
            List<Transform> controls = new List<Transform>();
            // Fills lines with this branch's texts and collects its controls, skipping the skip
            // branch.
            Texts(lines, t, t.name, skip, controls);
            // What tap/hold/drag can reach: the name, or parent/name where the name repeats; "(off)" when not interactable.
            if (controls.Count > 0)
                lines.Append("  controls: " + string.Join(", ", controls.Select(c => (controls.Count(o => o.name == c.name) > 1 || char.IsDigit(c.name[0]) ? c.parent.name + "/" : "")
                    + c.name + (c.GetComponent<Selectable>() != null && !c.GetComponent<Selectable>().interactable ? " (off)" : ""))) + "\n");
            // The controls line counts as content, so a screen holding only buttons still gets
            // printed.
            if (always || lines.Length > 0)
                sb.Append("== " + title + " ==\n").Append(lines);
        }

        static void Texts(StringBuilder sb, Transform t, string path, Transform skip, List<Transform> controls)
        {
            // Pruning at skip or at an inactive object drops the whole branch, children included.
            if (t == skip || !t.gameObject.activeInHierarchy)
                return;
            // Sliders implement the drag interface but are shown as values, not as controls.
            if (t.GetComponents<Component>().Any(c => c is Button || c is Toggle || c is IPointerDownHandler || (c is IDragHandler && !(c is Slider))))
                controls.Add(t);
            Text text = t.GetComponent<Text>();
            // Paths start at the section's root, as in "TopMenu/txtDollar". Newlines are flattened
            // so each text fits on one line.
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                sb.Append("  " + path + ": " + text.text.Replace("\n", " ") + "\n");
            Toggle toggle = t.GetComponent<Toggle>();
            if (toggle != null)
                sb.Append("  " + path + ": " + (toggle.isOn ? "on" : "off") + "\n");
            Slider slider = t.GetComponent<Slider>();
            if (slider != null)
                sb.Append("  " + path + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + " of " + slider.maxValue.ToString("0.##", CultureInfo.InvariantCulture) + "\n");
            foreach (Transform child in t)
                Texts(sb, child, path + "/" + child.name, skip, controls);
        }

        // An active object by name (depth-first over the roots), or by a path below such an object.
        public static GameObject Find(string path)
        {
            // "btnQuest/ExclamationMark" searches for btnQuest and then looks for ExclamationMark
            // below it.
            int slash = path.IndexOf('/');
            string name = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (GameObject root in Engine.Roots())
            {
                // The roots are searched in Engine.Roots order, and the first match wins.
                GameObject found = Search(root.transform, name, rest);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Pre-order depth-first search that skips inactive branches. If the name matches but rest
        /// is missing or inactive, the search carries on into the children and then later siblings.
        /// </summary>
        static GameObject Search(Transform t, string name, string rest)
        {
            if (!t.gameObject.activeInHierarchy)
                return null;
            if (t.name == name)
            {
                // Transform.Find takes the rest as a relative path, so it can span several levels.
                Transform target = rest == null ? t : t.Find(rest);
                if (target != null && target.gameObject.activeInHierarchy)
                    return target.gameObject;
            }
            foreach (Transform child in t)
            {
                GameObject found = Search(child, name, rest);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
