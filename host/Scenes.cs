// The scenes, built in code from the game's real components (Unity's scene files are not rebuilt).
// A serialized reference that the scene does not set gets the scene's component of that type, or a
// blank placeholder: a child named after the field carrying its type (an asset for prefabs and art).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Build works in three passes: it creates the objects and components from the scene files,
    /// then applies the deferred set, onclick and inactive lines, then fills the still-empty object
    /// references of the new MonoBehaviours.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// These are the only names the `scene` command accepts.
        /// </summary>
        public static readonly string[] Names = { "menu", "game", "galbezo" };
        /// <summary>The level that `scene game N` asks for.</summary>
        public static int? Level;

        /// <summary>The scene files: scenes/NAME*.txt beside the program, read in name order. A line is
        /// `PATH: Type, Type` (an object with those components), `set PATH Type.field = value[, value]`
        /// (a serialized field: a literal, {json} of a serializable class or struct, or the object at a path;
        /// `set PATH Transform.property = {json}` sets the transform), `onclick PATH = PATH Type.Method [int]`
        /// (a Button's or Toggle's persistent listener; Type may be GameObject, as in `GameObject.SetActive true`), or
        /// `inactive PATH`.</summary>
        static IEnumerable<string> Lines(string scene)
        {
            var dir = System.IO.Path.Combine(AppContext.BaseDirectory, "scenes");
            // The pattern takes every file whose name starts with the scene name; ordinal order
            // puts "menu" before "menu_b", so later files can add to objects that earlier ones
            // made.
            return System.IO.Directory.GetFiles(dir, scene + "*.txt").OrderBy(f => System.IO.Path.GetFileNameWithoutExtension(f), StringComparer.Ordinal)
                .SelectMany(System.IO.File.ReadAllLines).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"));
        }

        /// <summary>
        /// The engine assembly is searched first, so an engine type with the same short name
        /// shadows a game type.
        /// </summary>
        static readonly Assembly[] Assemblies = { typeof(Object).Assembly, typeof(MiveRix.THDebug).Assembly };

        public static Type FindType(string name)
        {
            foreach (var a in Assemblies)
            {
                // && binds tighter than ||: a full name matches any type, but a short name matches
                // only Component types.
                var t = a.GetTypes().FirstOrDefault(x => x.FullName == name || x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (t != null) return t;
            }
            return null;
        }

        public static void Build(string scene)
        {
            if (scene == "game" && Level.HasValue)
            {
                var menu = FindType("LevelSelectionMenu");
                var p = menu.GetProperty("LevelNumber", BindingFlags.Static | BindingFlags.Public);
                // The level is stored before any object is built, through a static property if
                // there is one, otherwise a public field.
                if (p != null) p.SetValue(null, Level.Value); else menu.GetField("LevelNumber").SetValue(null, Level.Value);
            }
            // The snapshot is taken before BeginSceneLoad, so every root that exists at that point
            // counts as kept and is skipped by name lookups and filling.
            s_Kept = new HashSet<GameObject>(Runtime.Roots());
            Runtime.BeginSceneLoad();
            var later = new List<string>();
            foreach (var line in Lines(scene))
            {
                // These lines are held back until all objects exist, because they refer to paths
                // that may be declared further down; they still run in file order.
                if (line.StartsWith("set ") || line.StartsWith("onclick ") || line.StartsWith("inactive ")) { later.Add(line); continue; }
                var parts = line.Split(new[] { ':' }, 2);
                var go = Make(parts[0].Trim());
                // The tag is what Camera.main and FindWithTag look for.
                if (go.name == "Main Camera") go.tag = "MainCamera";
                foreach (var typeName in parts[1].Split(',').Select(x => x.Trim()).Where(x => x.Length > 0))
                {
                    var t = FindType(typeName);
                    if (t == null) throw new Exception("scene " + scene + ": no component type " + typeName);
                    // A type already on the object is not added again, so a path may be listed
                    // more than once.
                    if (go.GetComponent(t) == null) go.AddComponent(t);
                }
            }
            foreach (var line in later) Apply(line);
            // Filling runs after Apply and touches only empty fields, so explicit set lines take
            // precedence. ToArray fixes the list first, because Fill creates new objects.
            foreach (var c in Object.FindObjectsOfType<MonoBehaviour>().Where(c => !s_Kept.Contains(c.transform.root.gameObject)).ToArray()) Fill(c, 0);
            Runtime.EndSceneLoad();
        }

        /// <summary>The roots kept from the scene before (DontDestroyOnLoad): not part of this scene's file.</summary>
        static HashSet<GameObject> s_Kept = new HashSet<GameObject>();

        static GameObject Root(string name) { return Runtime.Roots().FirstOrDefault(g => g.name == name && !s_Kept.Contains(g)); }

        static GameObject At(string path)
        {
            var parts = path.Split(new[] { '/' }, 2);
            var root = Root(parts[0]);
            // "Canvas/Menu/Play" looks up the root Canvas, then finds "Menu/Play" below it.
            var t = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            if (t == null) throw new Exception("scene: no object " + path);
            return t.gameObject;
        }

        static void Apply(string line)
        {
            var words = line.Split(new[] { ' ' }, 2);
            if (words[0] == "inactive") { At(words[1].Trim()).SetActive(false); return; }
            var sides = words[1].Split(new[] { '=' }, 2);
            var left = sides[0].Trim();
            // `set Game GameManager._speed = 2` gives the target Game and the member
            // GameManager._speed. The path must not contain spaces, because the member starts
            // after the last space.
            var target = At(words[0] == "onclick" ? left : left.Substring(0, left.LastIndexOf(' ')).Trim());
            var member = left.Substring(left.LastIndexOf(' ') + 1).Split('.');
            var right = sides[1].Trim();
            if (words[0] == "onclick")
            {
                // `onclick Canvas/Play = Game GameManager.StartLevel 3` gives the handler Game,
                // the method StartLevel and the argument "3".
                var r = right.Split(' ');
                var handler = At(r[0]);
                var m = r[1].Split('.');
                object comp = m[0] == "GameObject" ? (object)handler : handler.GetComponent(FindType(m[0]));
                var method = comp.GetType().GetMethod(m[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // The argument is converted to the type of the method's first parameter; with no
                // argument, an empty array is passed.
                object[] args = r.Length > 2 ? new object[] { Convert.ChangeType(r[2], method.GetParameters()[0].ParameterType) } : new object[0];
                var button = target.GetComponent<UnityEngine.UI.Button>();
                if (button != null) button.onClick.AddListener(() => method.Invoke(comp, args));
                else target.GetComponent<UnityEngine.UI.Toggle>().onValueChanged.AddListener(v => method.Invoke(comp, method.GetParameters().Length == 1 ? new object[] { v } : args));
                return;
            }
            var owner = target.GetComponent(FindType(member[0]));
            // On a Transform, a property is set rather than a field, for example localPosition
            // from {json}.
            if (owner is Transform) { var p = owner.GetType().GetProperty(member[1]); p.SetValue(owner, Value(p.PropertyType, right)); return; }
            var field = Cloner.SerializedFields(owner.GetType()).First(f => f.Name == member[1]);
            field.SetValue(owner, Value(field.FieldType, right));
        }

        static object Value(Type t, string text)
        {
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                // The split ignores commas inside braces: "{"x":1,"y":2}, {"x":3,"y":4}" yields
                // two elements.
                return Cloner.Collection(t, System.Text.RegularExpressions.Regex.Split(text, ",(?![^{}]*})"), (x, e) => Value(e, x.Trim()));
            }
            if (t == typeof(GameObject)) return At(text);
            if (typeof(Component).IsAssignableFrom(t)) return At(text).GetComponent(t);
            // Assets are loaded from Resources by path; if nothing is found, a placeholder named
            // by the text is created.
            if (typeof(Object).IsAssignableFrom(t)) return Resources.Load(text, t) ?? Runtime.CreatePlaceholder(t, text);
            if (t.IsEnum) return Enum.Parse(t, text);
            if (text.StartsWith("{")) return JsonUtility.FromJson(text, t);
            // The invariant culture makes "1.5" parse the same on every machine.
            return Convert.ChangeType(text, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        static GameObject Make(string path)
        {
            Transform parent = null;
            foreach (var name in path.Split('/'))
            {
                // Existing objects, whether roots that are not kept or children, are reused by
                // name, and only the missing steps of the path are created.
                var t = parent == null ? (Root(name) == null ? null : Root(name).transform) : parent.Find(name);
                if (t == null)
                {
                    t = new GameObject(name).transform;
                    // Passing false keeps the local values; a null parent leaves the new object as
                    // a root.
                    t.SetParent(parent, false);
                }
                parent = t;
            }
            return parent.gameObject;
        }

        static void Fill(Component c, int depth)
        {
            // Fill does its work at depths 0 to 3, so a chain of created children stops there, and
            // the deepest new objects keep empty references.
            if (depth > 3) return;
            foreach (var f in Cloner.SerializedFields(c.GetType()))
            {
                var t = f.FieldType;
                // Only fields holding a UnityEngine.Object are filled, and only when the current
                // value is null to Unity.
                if (!typeof(Object).IsAssignableFrom(t) || (f.GetValue(c) as Object) != null) continue;
                Object value = null;
                // A field counts as a prefab when its name contains "prefab" in any case, or when
                // its owner is itself an asset.
                bool prefab = f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || Runtime.IsAsset(c.gameObject);
                if (typeof(Component).IsAssignableFrom(t) && !prefab && t.Assembly != typeof(Object).Assembly)
                    value = Object.FindObjectsOfType(t).OrderBy(o => s_Kept.Contains(((Component)o).transform.root.gameObject)).FirstOrDefault();
                if (value == null && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
                    value = Child(c, f, t, prefab, depth);
                // Other asset types, and anything that could not be made, get a placeholder named
                // after the field without leading underscores: "_icon" becomes "icon".
                if (value == null) value = Runtime.CreatePlaceholder(t, f.Name.TrimStart('_'));
                f.SetValue(c, value);
            }
        }

        static Object Child(Component owner, FieldInfo f, Type t, bool asset, int depth)
        {
            // Abstract and interface types cannot be added, so null here leads Fill to a
            // placeholder.
            if (t.IsAbstract || t.IsInterface) return null;
            var saved = Runtime.CreatingAssets;
            // The flag is restored in finally, so nested calls and exceptions leave the value that
            // the caller had.
            Runtime.CreatingAssets = asset;
            try
            {
                var go = new GameObject(f.Name.TrimStart('_'));
                // A new asset is parented only under an owner that is itself an asset; a scene
                // child always goes under its owner.
                if (!asset || Runtime.IsAsset(owner.gameObject)) go.transform.SetParent(owner.transform, false);
                var comp = t == typeof(GameObject) ? null : t == typeof(Transform) ? go.transform : go.AddComponent(t);
                // The new object's own references are filled one level deeper.
                foreach (var mb in go.GetComponents<MonoBehaviour>()) Fill(mb, depth + 1);
                return t == typeof(GameObject) ? (Object)go : comp;
            }
            finally { Runtime.CreatingAssets = saved; }
        }
    }
}
