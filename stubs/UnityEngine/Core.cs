// Stand-in for the Unity engine (UnityEngine): Debug, Application, PlayerPrefs (a file), JsonUtility
// (hands on to Newtonsoft.Json), Resources (JSON assets shipped beside the program), Screen, Input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static partial class Debug
    {
        /// <summary>Debug.Log lines go to standard error when UNITY_LOG is set; warnings and errors always.</summary>
        public static bool Verbose = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
        public static event Action<string, LogType> LogReceived;
        /// <summary>
        /// Always true here; in Unity this is true only in the editor or in a development build.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        static void Write(LogType t, object m)
        {
            var s = m == null ? "Null" : m.ToString();
            if (LogReceived != null) LogReceived(s, t);
            if (t != LogType.Log || Verbose) Console.Error.WriteLine("[" + t + "] " + s);
        }
        public static void Log(object m) { Write(LogType.Log, m); }
        /// <summary>
        /// The context object is ignored here; Unity uses it to highlight that object in the editor
        /// when the message is selected.
        /// </summary>
        public static void Log(object m, Object context) { Write(LogType.Log, m); }
        public static void LogFormat(string f, params object[] a) { Write(LogType.Log, string.Format(f, a)); }
        public static void LogWarning(object m) { Write(LogType.Warning, m); }
        public static void LogWarning(object m, Object context) { Write(LogType.Warning, m); }
        public static void LogWarningFormat(string f, params object[] a) { Write(LogType.Warning, string.Format(f, a)); }
        public static void LogError(object m) { Write(LogType.Error, m); }
        public static void LogError(object m, Object context) { Write(LogType.Error, m); }
        public static void LogErrorFormat(string f, params object[] a) { Write(LogType.Error, string.Format(f, a)); }
        public static void LogException(Exception e) { Write(LogType.Exception, e); }
        public static void LogException(Exception e, Object context) { Write(LogType.Exception, e); }
        public static void Assert(bool c) { if (!c) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool c, object m) { if (!c) Write(LogType.Assert, m); }
        /// <summary>
        /// The draw calls do nothing here, while Unity draws the line or ray in the Scene view;
        /// Break does nothing either, where Unity pauses the editor.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float d = 0, bool depth = true) { }
        public static void DrawRay(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c, float d = 0, bool depth = true) { }
        public static void Break() { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10, French = 14, German = 15, Spanish = 34, Unknown = 42 }

    public static partial class Application
    {
        /// <summary>
        /// These are fixed values: the stub always reports a playing, non-editor, non-mobile Linux
        /// player on any machine, while Unity reports the real state and platform.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// The version, identifier, product name and engine version are fixed strings here, not
        /// values from the project's build settings as in Unity.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.host.game"; } }
        public static string productName { get { return "Game"; } }
        public static string unityVersion { get { return "5.6"; } }
        public static bool runInBackground { get; set; }
        /// <summary>
        /// Always English here; Unity reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        /// <summary>Reachable unless the setting HOST_OFFLINE=1 says the machine has no internet.</summary>
        public static NetworkReachability internetReachability
        {
            get { return Environment.GetEnvironmentVariable("HOST_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
        public static string persistentDataPath { get { var p = PlayerPrefs.Folder; Directory.CreateDirectory(p); return p; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// Only writes a log line; Unity opens the URL in the system's browser or registered
        /// handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Nothing in this stub raises this event, since Write raises Debug.LogReceived instead; in
        /// Unity it fires for each log message.
        /// </summary>
        public static event Action<string, string, LogType> logMessageReceived;
        /// <summary>
        /// Only logs here; Unity closes the running player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    /// <summary>Kept in a JSON file in the folder UNITY_PREFS_DIR (default ~/.local/share/unity-host).</summary>
    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> s_Data;
        public static string Folder
        {
            get
            {
                var d = Environment.GetEnvironmentVariable("UNITY_PREFS_DIR");
                return string.IsNullOrEmpty(d) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "unity-host") : d;
            }
        }
        static string FilePath { get { return Path.Combine(Folder, "playerprefs.json"); } }
        static Dictionary<string, object> Data
        {
            get
            {
                if (s_Data != null) return s_Data;
                s_Data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                        s_Data[p.Name] = p.Value.Type == JTokenType.Integer ? (object)p.Value.ToObject<int>() : p.Value.Type == JTokenType.Float ? (object)p.Value.ToObject<float>() : p.Value.ToString();
                return s_Data;
            }
        }
        /// <summary>Forgets what is in memory, so the next read loads the file again (a new run of the app).</summary>
        public static void Reload() { s_Data = null; }
        /// <summary>
        /// Every change is written to the file at once, whereas Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string k, object v) { Data[k] = v; Save(); }
        public static void Save()
        {
            if (s_Data == null) return;
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(s_Data, Formatting.Indented));
        }
        public static void SetInt(string k, int v) { Set(k, v); }
        public static void SetFloat(string k, float v) { Set(k, v); }
        public static void SetString(string k, string v) { Set(k, v ?? ""); }
        public static int GetInt(string k, int d = 0) { object v; return Data.TryGetValue(k, out v) && v is int ? (int)v : d; }
        public static float GetFloat(string k, float d = 0) { object v; return Data.TryGetValue(k, out v) && (v is float || v is int) ? Convert.ToSingle(v) : d; }
        public static string GetString(string k, string d = "") { object v; return Data.TryGetValue(k, out v) && v is string ? (string)v : d; }
        public static bool HasKey(string k) { return Data.ContainsKey(k); }
        public static void DeleteKey(string k) { if (Data.Remove(k)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
    }

    /// <summary>Unity's serialization rules on top of Newtonsoft.Json: public and [SerializeField] fields only.</summary>
    public class UnityContractResolver : DefaultContractResolver
    {
        public static readonly UnityContractResolver Instance = new UnityContractResolver();
        protected override List<MemberInfo> GetSerializableMembers(Type t)
        {
            return Cloner.SerializedFields(t).Cast<MemberInfo>().ToList();
        }
        protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization ms)
        {
            var p = base.CreateProperty(m, ms);
            p.Readable = p.Writable = true;
            return p;
        }
        protected override JsonContract CreateContract(Type t)
        {
            if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(t))
            {
                var c = CreateObjectContract(t);
                c.OnSerializingCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                c.OnDeserializedCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                return c;
            }
            if (t.Namespace == "UnityEngine" && t.IsValueType) return CreateObjectContract(t);
            return base.CreateContract(t);
        }
    }

    /// <summary>A Unity object in an asset file is written as its resource path or name.</summary>
    class ObjectReferenceConverter : JsonConverter
    {
        public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t); }
        public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
        {
            if (r.TokenType == JsonToken.Null) return null;
            var path = (string)r.Value;
            return Resources.Load(path, t) ?? Runtime.CreatePlaceholder(t, Path.GetFileName(path));
        }
        /// <summary>
        /// Writes only the object's name; Unity's JsonUtility writes an object reference as its
        /// instance ID.
        /// </summary>
        public override void WriteJson(JsonWriter w, object v, JsonSerializer s) { var o = (Object)v; if (o == null) w.WriteNull(); else w.WriteValue(o.name); }
    }

    public static partial class JsonUtility
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = UnityContractResolver.Instance,
            Converters = { new ObjectReferenceConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool pretty) { return obj == null ? "" : JsonConvert.SerializeObject(obj, pretty ? Formatting.Indented : Formatting.None, Settings); }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type t)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(t) || typeof(MonoBehaviour).IsAssignableFrom(t))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + t.Name + ".'");
            return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, t, Settings);
        }
        public static void FromJsonOverwrite(string json, object target) { if (!string.IsNullOrEmpty(json)) JsonConvert.PopulateObject(json, target, Settings); }
    }

    public partial class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
        /// <summary>
        /// Files are read as text and re-encoded here as UTF-8, so binary content does not come
        /// back byte for byte as it does from Unity's TextAsset.bytes.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text ?? ""); } }
        public override string ToString() { return text; }
    }

    /// <summary>Assets live as files under Resources/ beside the program (copied from src/Resources):
    /// path.json for ScriptableObjects (fields filled by JsonUtility rules), path.txt/.json/.csv for TextAssets.
    /// Art (sprites, textures, audio, meshes, materials) is a blank placeholder named after the path.</summary>
    public static partial class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Type[] s_Art = { typeof(Sprite), typeof(Texture), typeof(AudioClip), typeof(Mesh), typeof(Material), typeof(Font), typeof(Shader), typeof(AnimationClip), typeof(RuntimeAnimatorController) };

        static string FileFor(string path, params string[] exts)
        {
            foreach (var e in exts) { var f = Path.Combine(Root, path + e); if (File.Exists(f)) return f; }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type t)
        {
            var key = t.FullName + ":" + path;
            Object o;
            if (s_Cache.TryGetValue(key, out o) && o != null) return o;
            o = LoadUncached(path, t);
            if (o != null) s_Cache[key] = o;
            return o;
        }

        static Object LoadUncached(string path, Type t)
        {
            if (t == typeof(TextAsset) || t == typeof(Object))
            {
                var f = FileFor(path, ".txt", ".json", ".csv", ".xml", ".bytes", ".resx");
                if (f != null && t == typeof(TextAsset)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
                if (f != null && t == typeof(Object) && !f.EndsWith(".json")) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t) || t == typeof(Object))
            {
                var f = FileFor(path, ".json");
                if (f == null) return null;
                var json = JObject.Parse(File.ReadAllText(f));
                var type = t;
                JToken tn;
                if (json.TryGetValue("$type", out tn)) { type = FindType((string)tn) ?? t; json.Remove("$type"); }
                if (!typeof(ScriptableObject).IsAssignableFrom(type)) return new TextAsset(json.ToString()) { name = Path.GetFileName(path) };
                var so = ScriptableObject.CreateInstance(type);
                so.name = Path.GetFileName(path);
                JsonConvert.PopulateObject(json.ToString(), so, JsonUtility.Settings);
                return so;
            }
            if (s_Art.Any(a => a.IsAssignableFrom(t)) && FileFor(path, ".png", ".wav", ".mp3", ".obj", ".mat", ".asset", ".json") != null)
                return Runtime.CreatePlaceholder(t, Path.GetFileName(path));
            if ((t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) && FileFor(path, ".prefab.json") != null)
            {
                var go = Prefab(JObject.Parse(File.ReadAllText(FileFor(path, ".prefab.json"))), Path.GetFileName(path));
                return t == typeof(GameObject) ? go : (Object)go.GetComponent(t);
            }
            if ((t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) && FileFor(path, ".prefab") != null)
                return Runtime.CreatePlaceholder(t, Path.GetFileName(path));
            return null;
        }

        /// <summary>A prefab file: {"components": {"Type.FullName": {fields}}, "children": {"name": {"position": {"x":..},
        /// "components": .., "children": ..}}}; fields by JsonUtility rules, "./child/path" (or a list of them) naming
        /// an object of the prefab itself, the rest as a blank prefab leaves them; "onclick": {"./Button": "Type.Method"}
        /// a button's persistent listener on the prefab's own component.</summary>
        static GameObject Prefab(JObject json, string name)
        {
            bool saved = Runtime.CreatingAssets;
            Runtime.CreatingAssets = true;
            try
            {
                var go = new GameObject(name);
                var own = new List<KeyValuePair<Component, JProperty>>();
                foreach (var c in ((JObject)json["components"] ?? new JObject()).Properties())
                {
                    var comp = go.AddComponent(FindType(c.Name));
                    var fields = (JObject)c.Value.DeepClone();
                    foreach (var f in fields.Properties().Where(f => IsOwn(f.Value)).ToList())
                    {
                        own.Add(new KeyValuePair<Component, JProperty>(comp, f));
                        f.Remove();
                    }
                    JsonConvert.PopulateObject(fields.ToString(), comp, JsonUtility.Settings);
                }
                foreach (var c in ((JObject)json["children"] ?? new JObject()).Properties())
                {
                    var child = Prefab((JObject)c.Value, c.Name).transform;
                    child.SetParent(go.transform, false);
                    if (c.Value["position"] != null) child.localPosition = c.Value["position"].ToObject<Vector3>(JsonSerializer.Create(JsonUtility.Settings));
                }
                Func<JToken, Type, object> find = (p, type) =>
                {
                    var t = go.transform.Find(p.ToString().Substring(2));
                    return type == typeof(GameObject) ? t.gameObject : type == typeof(Transform) ? t : (object)t.GetComponent(type);
                };
                foreach (var r in own)
                {
                    var field = Cloner.SerializedFields(r.Key.GetType()).First(f => f.Name == r.Value.Name);
                    if (r.Value.Value.Type != JTokenType.Array) { field.SetValue(r.Key, find(r.Value.Value, field.FieldType)); continue; }
                    field.SetValue(r.Key, Cloner.Collection(field.FieldType, r.Value.Value, find));
                }
                foreach (var c in ((JObject)json["onclick"] ?? new JObject()).Properties())
                {
                    var m = c.Value.ToString();
                    ((UI.Button)find(c.Name, typeof(UI.Button))).onClick.AddPersistentListener(go.GetComponent(FindType(m.Substring(0, m.LastIndexOf('.')))), m.Substring(m.LastIndexOf('.') + 1));
                }
                return go;
            }
            finally { Runtime.CreatingAssets = saved; }
        }

        static bool IsOwn(JToken v)
        {
            return v.Type == JTokenType.String ? v.ToString().StartsWith("./") : v.Type == JTokenType.Array && v.Any() && v.All(IsOwn);
        }

        internal static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Select(f => Path.Combine(path, Path.GetFileNameWithoutExtension(f)).Replace('\\', '/'))
                .Distinct().Select(p => Load<T>(p)).Where(x => x != null).ToArray();
        }
        /// <summary>
        /// Completes at once and frees nothing, and UnloadAsset does nothing; Unity actually
        /// releases the assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var a = new AsyncOperation(); a.Complete(); return a; }
        public static void UnloadAsset(Object o) { }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static partial class Screen
    {
        /// <summary>
        /// Fixed at a 1080 by 1920 screen at 420 dpi, and SetResolution is ignored; Unity reports
        /// and changes the real display.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 420; } }
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int w, int h, bool full) { }
    }

    /// <summary>No network here: a request finishes at once with a connection error and the blank error texture.</summary>
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url) { Debug.Log("WWW " + url + ": no network"); }
        public string error { get { return "Cannot connect to destination host"; } }
        public Texture2D texture { get { return new Texture2D(8, 8); } }
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
}
