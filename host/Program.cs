// The start: does the engine's part (Unity is the host of the game's scripts and is not rebuilt).
// Builds a scene from the game's real components, runs the player loop, reads input lines and prints
// what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Each input line becomes a command that changes the scene or input, then advances the runtime
    /// by a fixed number of ticks of FrameTime, so every run of the same input gives the same
    /// frames.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Seconds turn into ticks by rounding up: `wait 0.05` gives CeilToInt(0.05 / 0.0333) =
        /// CeilToInt(1.5) = 2 ticks.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        const string Help = "commands: scene menu|game [level] · wait SECONDS · click NAME · tap · swipe left|right|up|down · show [NAME] · quit";

        public static int Main(string[] args)
        {
            // This is set before any command is read, so every scene load goes through
            // Scenes.Build.
            Runtime.SceneBuilder = Scenes.Build;
            string line;
            // ReadLine returns null at the end of input, and the loop then falls through to Quit,
            // so the pause and quit messages and the prefs save happen without an explicit `quit`
            // too.
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Blank lines and lines starting with # are skipped before the echo, so they leave
                // no trace in the output.
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                // The trimmed command is echoed with "> " so each block of output follows the
                // command that produced it.
                Console.WriteLine("> " + line.Trim());
                if (words[0] == "quit") { Quit(); return 0; }
                Console.Write(Run(words));
            }
            Quit();
            return 0;
        }

        /// <summary>Carries out one input line and returns what it prints.</summary>
        public static string Run(string[] words)
        {
            // Splitting dropped empty entries, so runs of spaces collapse: "click  Play   Now"
            // gives the argument "Play Now".
            var arg = string.Join(" ", words.Skip(1).ToArray());
            switch (words[0])
            {
                case "scene":
                    if (words.Length < 2 || !Scenes.Names.Contains(words[1])) return "scenes: " + string.Join(", ", Scenes.Names) + "\n";
                    // A missing third word resets Level to null, so a level chosen by an earlier
                    // `scene game N` is not reused.
                    Scenes.Level = words.Length > 2 ? int.Parse(words[2], CultureInfo.InvariantCulture) : (int?)null;
                    Runtime.LoadSceneNow(words[1]);
                    // One tick runs right after the load, so the next command sees the scene after
                    // its first frame.
                    Frames(1);
                    return "scene " + words[1] + " loaded\n";
                case "wait":
                    float s;
                    // Anything that is not an invariant-culture float, including an empty
                    // argument, prints the help line and advances no frames.
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) return Help + "\n";
                    Frames(Mathf.CeilToInt(s / FrameTime));
                    return "";
                case "click":
                    var target = FindControl(arg);
                    if (target == null) return "no active button or toggle named " + arg + "\n";
                    // Click reports whether the event reached a handler, which decides between
                    // "clicked" and "click ignored".
                    var done = EventSystem.Click(target);
                    Frames(1);
                    return (done ? "clicked " : "click ignored: ") + Path(target.transform) + "\n";
                case "tap":
                    // The tap is queued at the screen centre; the three ticks give the queued
                    // input time to be consumed before the next command.
                    Input.QueueTap(new Vector2(Screen.width / 2f, Screen.height / 2f));
                    Frames(3);
                    return "";
                case "swipe":
                    Vector2 d;
                    switch (arg)
                    {
                        case "left": d = Vector2.left; break;
                        case "right": d = Vector2.right; break;
                        case "up": d = Vector2.up; break;
                        case "down": d = Vector2.down; break;
                        default: return Help + "\n";
                    }
                    // The swipe starts at the screen centre and runs a third of the screen width:
                    // with a width of 900, `swipe left` moves by (-300, 0).
                    Input.QueueSwipe(new Vector2(Screen.width / 2f, Screen.height / 2f), d * (Screen.width / 3f));
                    Frames(6);
                    return "";
                case "show":
                    return Show(arg);
                default:
                    return Help + "\n";
            }
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Runtime.Tick(FrameTime);
        }

        static void Quit()
        {
            // The pause message goes out before the quit message, and PlayerPrefs.Save comes last
            // so values written by either handler are saved.
            Runtime.Broadcast("OnApplicationPause", true);
            Runtime.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static GameObject FindControl(string name)
        {
            // Only objects with a Selectable, each listed once, whose every parent Canvas is
            // enabled count as controls.
            var all = UnityEngine.Object.FindObjectsOfType<Selectable>().Select(s => s.gameObject).Distinct()
                .Where(g => g.GetComponentsInParent<Canvas>().All(c => c.enabled)).ToList();
            // Matches are tried in three rounds, and the first round with a hit wins: full path or
            // path ending in "/NAME", then object name, then a child Text whose text equals NAME.
            // For example, "Menu/Play" finds "Canvas/Menu/Play".
            return all.FirstOrDefault(g => Path(g.transform) == name || Path(g.transform).EndsWith("/" + name))
                ?? all.FirstOrDefault(g => g.name == name)
                ?? all.FirstOrDefault(g => g.GetComponentsInChildren<Text>().Any(x => x.text == name));
        }

        public static string Path(Transform t)
        {
            // The path is built recursively from the root down, so an object Play under Menu under
            // Canvas gives "Canvas/Menu/Play".
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }

        /// <summary>Every active object (below NAME when given), with its text, sprite and interactable state.</summary>
        public static string Show(string name)
        {
            var sb = new System.Text.StringBuilder();
            var roots = Runtime.Roots().Where(g => g.activeInHierarchy).Select(g => g.transform);
            if (name.Length > 0)
            {
                // GameObject.Find is tried first, so a path works; if it finds nothing, any loaded
                // object with that exact name is used instead.
                var t = GameObject.Find(name);
                if (t == null) t = UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);
                if (t == null) return "nothing active named " + name + "\n";
                roots = new[] { t.transform };
            }
            foreach (var r in roots) Show(r, 0, sb);
            return sb.ToString();
        }

        static void Show(Transform t, int depth, System.Text.StringBuilder sb)
        {
            // An inactive object hides its whole subtree, as does a disabled Canvas on the next
            // line.
            if (!t.gameObject.activeInHierarchy) return;
            var go = t.gameObject;
            var canvas = go.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled) return;
            // Describe returns null for parts not worth printing, and those are dropped before
            // joining.
            var parts = go.GetComponents<Component>()
                .Where(c => !(c is Transform))
                .Select(Describe).Where(s => s != null).ToList();
            sb.Append(new string(' ', depth * 2)).Append(go.name);
            if (parts.Count > 0) sb.Append("  ").Append(string.Join("  ", parts));
            // Position and rotation are printed only for plain Transforms that differ from the
            // origin or identity, so UI elements never show them.
            if (!(t is RectTransform) && t.position != Vector3.zero) sb.Append("  @").Append(Pos(t.position));
            if (!(t is RectTransform) && t.rotation != Quaternion.identity) sb.Append("  rot ").Append(Pos(t.eulerAngles));
            sb.Append('\n');
            foreach (Transform c in t) Show(c, depth + 1, sb);
        }

        static string Pos(Vector3 p)
        {
            // The format keeps at most one decimal: (2, 0.5, -1) prints "(2, 0.5, -1)".
            return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#})", p.x, p.y, p.z);
        }

        /// <summary>A button's colour when the game tinted it (white is the untinted default).</summary>
        static string Tint(Color c)
        {
            // A normal colour of (1, 0.5, 0.25) gives ", colour 1 0.5 0.25".
            return c == Color.white ? "" : string.Format(CultureInfo.InvariantCulture, ", colour {0:0.##} {1:0.##} {2:0.##}", c.r, c.g, c.b);
        }

        static string Describe(Component c)
        {
            var text = c as Text;
            // Newlines are escaped so each object stays on one output line; disabled Text prints
            // nothing.
            if (text != null) return text.enabled ? "\"" + text.text.Replace("\n", "\\n") + "\"" : null;
            var image = c as Image;
            // Fill below 1 is shown after the sprite name, as in "[bar 0.25]"; an image with no
            // sprite prints nothing.
            if (image != null) return image.enabled && image.sprite != null ? "[" + image.sprite.name + (image.fillAmount < 1 ? " " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "") + "]" : null;
            var toggle = c as Toggle;
            // Toggle is tested before Selectable because a Toggle is also a Selectable; any other
            // Selectable prints as a button.
            if (toggle != null) return "(toggle " + (toggle.isOn ? "on" : "off") + (toggle.IsInteractable() ? "" : ", disabled") + ")";
            var sel = c as Selectable;
            if (sel != null) return (sel.IsInteractable() ? "(button" : "(button, disabled") + Tint(sel.colors.normalColor) + ")";
            var b = c as Behaviour;
            if (b != null && !b.enabled) return null;
            // Components outside the UnityEngine namespaces, including those in the global
            // namespace, print as <TypeName>; enabled engine components print nothing.
            return c.GetType().Namespace == null || !c.GetType().Namespace.StartsWith("UnityEngine") ? "<" + c.GetType().Name + ">" : null;
        }
    }
}
