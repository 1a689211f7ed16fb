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
    public static class Scenes
    {
        public static readonly string[] Names = { "menu", "game" };
        /// <summary>The level that `scene game N` asks for.</summary>
        public static int? Level;

        // "path: Component, Component" — types by name, resolved in the game's assembly.
        static readonly Dictionary<string, string[]> Specs = new Dictionary<string, string[]>
        {
            ["menu"] = new[]
            {
                "Main Camera: Camera, AudioListener",
                "EventSystem: EventSystem, CustomTouchInputModule",
                "Canvas: Canvas",
            },
            ["game"] = new[]
            {
                "Main Camera: Camera, AudioListener",
                "EventSystem: EventSystem, CustomTouchInputModule",
                "Canvas: Canvas",
            },
        };

        static readonly Assembly[] Assemblies = { typeof(Object).Assembly, typeof(MiveRix.THDebug).Assembly };

        public static Type FindType(string name)
        {
            foreach (var a in Assemblies)
            {
                var t = a.GetTypes().FirstOrDefault(x => x.FullName == name || x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (t != null) return t;
            }
            return null;
        }

        public static void Build(string scene)
        {
            Runtime.BeginSceneLoad();
            var missing = new List<string>();
            foreach (var entry in Specs[scene])
            {
                var parts = entry.Split(':');
                var go = Make(parts[0].Trim());
                if (go.name == "Main Camera") go.tag = "MainCamera";
                foreach (var typeName in parts[1].Split(',').Select(s => s.Trim()))
                {
                    var t = FindType(typeName);
                    if (t == null) missing.Add(typeName);
                    else if (go.GetComponent(t) == null) go.AddComponent(t);
                }
            }
            if (missing.Count > 0) Console.Error.WriteLine("(not in this build: " + string.Join(", ", missing) + ")");
            foreach (var c in Object.FindObjectsOfType<MonoBehaviour>().ToArray()) Fill(c, 0);
            Runtime.EndSceneLoad();
        }

        static GameObject Make(string path)
        {
            Transform parent = null;
            foreach (var name in path.Split('/'))
            {
                var t = parent == null ? Runtime.Roots().Select(g => g.transform).FirstOrDefault(x => x.name == name) : parent.Find(name);
                if (t == null)
                {
                    t = new GameObject(name).transform;
                    t.SetParent(parent, false);
                }
                parent = t;
            }
            return parent.gameObject;
        }

        static void Fill(Component c, int depth)
        {
            if (depth > 3) return;
            foreach (var f in Cloner.SerializedFields(c.GetType()))
            {
                var t = f.FieldType;
                if (!typeof(Object).IsAssignableFrom(t) || (f.GetValue(c) as Object) != null) continue;
                Object value = null;
                bool prefab = f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || Runtime.IsAsset(c.gameObject);
                if (typeof(Component).IsAssignableFrom(t) && !prefab && t.Assembly != typeof(Object).Assembly)
                    value = Object.FindObjectsOfType(t).FirstOrDefault();
                if (value == null && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
                    value = Child(c, f, t, prefab, depth);
                if (value == null) value = Runtime.CreatePlaceholder(t, f.Name.TrimStart('_'));
                f.SetValue(c, value);
            }
        }

        static Object Child(Component owner, FieldInfo f, Type t, bool asset, int depth)
        {
            if (t.IsAbstract || t.IsInterface) return null;
            var saved = Runtime.CreatingAssets;
            Runtime.CreatingAssets = asset;
            try
            {
                var go = new GameObject(f.Name.TrimStart('_'));
                if (!asset || Runtime.IsAsset(owner.gameObject)) go.transform.SetParent(owner.transform, false);
                var comp = t == typeof(GameObject) ? null : t == typeof(Transform) ? go.transform : go.AddComponent(t);
                foreach (var mb in go.GetComponents<MonoBehaviour>()) Fill(mb, depth + 1);
                return t == typeof(GameObject) ? (Object)go : comp;
            }
            finally { Runtime.CreatingAssets = saved; }
        }
    }
}
