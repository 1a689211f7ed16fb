// Stand-in for the Unity engine (UnityEngine): the player loop the host drives (lifecycle messages
// called by name as Unity does, coroutines, destruction, scene loading), and blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Runtime
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static readonly List<MonoBehaviour> s_Deferred = new List<MonoBehaviour>();
        static float s_FixedAccumulator;
        static string s_PendingScene;

        /// <summary>While true, added components wait for <see cref="EndSceneLoad"/> before Awake.</summary>
        public static bool Loading { get; private set; }
        /// <summary>While true, new GameObjects are assets (prefab templates): no messages, not in the scene.</summary>
        public static bool CreatingAssets { get; set; }
        /// <summary>Builds the named scene; set by the host. SceneManager.LoadScene ends in here.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Exceptions that messages and coroutines threw (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static IEnumerable<GameObject> SceneObjects() { return s_Objects.Where(g => !g.m_Destroyed && !g.m_IsAsset).ToArray(); }
        internal static void Register(GameObject go) { s_Objects.Add(go); }
        /// <summary>Whether go is an asset (a prefab template), not an object of the scene.</summary>
        public static bool IsAsset(GameObject go) { return go.m_IsAsset; }
        /// <summary>The scene's root objects in the order they were made.</summary>
        public static GameObject[] Roots() { return SceneObjects().Where(g => g.transform.m_Parent == null).ToArray(); }

        internal static bool NeedsRectTransform(Type t)
        {
            return t.Namespace == "UnityEngine.UI" || typeof(Canvas).IsAssignableFrom(t) || typeof(CanvasGroup).IsAssignableFrom(t);
        }

        internal static void SwapToRectTransform(GameObject go)
        {
            var old = go.m_Transform;
            var rt = new RectTransform { m_GameObject = go };
            rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (var c in old.m_Children) { c.m_Parent = rt; rt.m_Children.Add(c); }
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
        }

        // ---- lifecycle -------------------------------------------------------------------------

        public static void BeginSceneLoad() { Loading = true; }
        public static void EndSceneLoad()
        {
            Loading = false;
            var list = s_Deferred.ToArray();
            s_Deferred.Clear();
            foreach (var b in list)
                if (!b.m_Destroyed && b.m_GameObject.activeInHierarchy) Activate(b);
        }

        internal static void ComponentAdded(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null) return;
            s_Behaviours.Add(b);
            if (Loading) s_Deferred.Add(b);
            else if (c.m_GameObject.activeInHierarchy) Activate(b);
        }

        static void Activate(MonoBehaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                RunMessage(b, "Awake");
            }
            if (b.enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy) Enable(b);
        }
        internal static void Enable(MonoBehaviour b) { b.m_OnEnableCalled = true; RunMessage(b, "OnEnable"); }
        internal static void Disable(MonoBehaviour b) { if (!b.m_OnEnableCalled) return; b.m_OnEnableCalled = false; RunMessage(b, "OnDisable"); }

        /// <summary>The behaviours below go that are active now (before a change of activation).</summary>
        internal static HashSet<MonoBehaviour> ActiveBehaviours(GameObject go)
        {
            return new HashSet<MonoBehaviour>(go.GetComponentsInChildren<MonoBehaviour>(true).Where(b => b.m_GameObject.activeInHierarchy));
        }
        internal static void ApplyActivation(GameObject go, HashSet<MonoBehaviour> before)
        {
            if (Loading) return;
            foreach (var b in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                bool now = b.m_GameObject.activeInHierarchy;
                if (now && !before.Contains(b)) Activate(b);
                else if (!now && before.Contains(b))
                {
                    Disable(b);
                    StopCoroutines(b, x => true);
                }
            }
        }

        static object RunMessage(Object target, string name, object arg = null)
        {
            var r = Call(target, name, arg);
            var e = r as IEnumerator;
            var mb = target as MonoBehaviour;
            if (e != null && mb != null) StartCoroutine(mb, e);
            return r;
        }

        /// <summary>Calls a message by name on target (public or private, declared on any base), as Unity does.</summary>
        public static object Call(Object target, string name, object arg = null)
        {
            var m = Find(target.GetType(), name, arg != null);
            if (m == null) m = Find(target.GetType(), name, !(arg != null));
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        static MethodInfo Find(Type t, string name, bool withArg)
        {
            var key = t.FullName + ":" + name + ":" + withArg;
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (var x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(ScriptableObject) && x != typeof(object); x = x.BaseType)
            {
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == (withArg ? 1 : 0) && !mi.IsGenericMethod);
                if (m != null) break;
            }
            s_Methods[key] = m;
            return m;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        /// <summary>Sends a message with an argument to every live behaviour (e.g. OnApplicationPause).</summary>
        public static void Broadcast(string name, object arg = null)
        {
            foreach (var b in s_Behaviours.ToArray())
                if (!b.m_Destroyed && b.m_Awoken && b.m_GameObject.activeInHierarchy) Call(b, name, arg);
        }

        // ---- the loop ----------------------------------------------------------------------------

        /// <summary>Runs one frame of dt unscaled seconds.</summary>
        public static void Tick(float dt)
        {
            Time.frameCount++;
            Input.Advance();
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            // Neither deltaTime nor the number of fixed steps below is capped: a dt of 1 second
            // with fixedDeltaTime 0.25 gives Time.deltaTime 1 and four FixedUpdate calls in this
            // frame, while Unity clamps deltaTime to Time.maximumDeltaTime and so limits the fixed
            // steps per frame.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            s_FixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0 && s_FixedAccumulator >= Time.fixedDeltaTime)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                var saved = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                StepCoroutines(c => c.m_Wait is WaitForFixedUpdate);
                Time.deltaTime = saved;
            }

            // Start runs only here, after the fixed steps, and FixedUpdate waits on m_Started, so
            // a behaviour enabled before this frame gets no FixedUpdate until the frame after its
            // Start, while Unity runs Start before the first FixedUpdate.
            foreach (var b in s_Behaviours.ToArray())
                if (!b.m_Started && b.m_OnEnableCalled && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    RunMessage(b, "Start");
                }
            Each("Update");
            StepCoroutines(c => !(c.m_Wait is WaitForFixedUpdate) && !(c.m_Wait is WaitForEndOfFrame));
            Each("LateUpdate");
            StepCoroutines(c => c.m_Wait is WaitForEndOfFrame);
            EndOfFrame();
        }

        static void Each(string message)
        {
            foreach (var b in s_Behaviours.ToArray())
                if (b.m_Started && b.m_OnEnableCalled && !b.m_Destroyed && Find(b.GetType(), message, false) != null) Call(b, message);
        }

        static void EndOfFrame()
        {
            foreach (var p in s_PendingDestroy.ToArray())
                if (p.Value <= Time.time) { s_PendingDestroy.Remove(p); DestroyNow(p.Key); }
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Objects.RemoveAll(g => g.m_Destroyed);
            if (s_PendingScene != null)
            {
                var s = s_PendingScene;
                s_PendingScene = null;
                LoadSceneNow(s);
            }
        }

        // ---- destruction and scenes ------------------------------------------------------------

        internal static void ScheduleDestroy(Object o, float t) { s_PendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            var go = o as GameObject;
            if (go != null)
            {
                foreach (Transform c in go.transform) DestroyNow(c.gameObject);
                foreach (var c in go.m_Components.ToArray()) DestroyComponent(c);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                go.m_Destroyed = true;
                return;
            }
            var comp = o as Component;
            if (comp != null)
            {
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                DestroyComponent(comp);
                comp.m_GameObject.m_Components.Remove(comp);
                return;
            }
            o.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            var b = c as MonoBehaviour;
            if (b != null)
            {
                if (b.m_GameObject.activeInHierarchy) Disable(b);
                StopCoroutines(b, x => true);
                if (b.m_Awoken) Call(b, "OnDestroy");
            }
            c.m_Destroyed = true;
        }

        internal static void RequestScene(string name) { s_PendingScene = name; }

        /// <summary>Unloads the scene's objects (all but DontDestroyOnLoad ones) and builds the named scene.</summary>
        public static void LoadSceneNow(string name)
        {
            foreach (var g in SceneObjects().Where(g => g.transform.m_Parent == null && !g.m_DontDestroy).ToArray()) DestroyNow(g);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_PendingDestroy.Clear();
            SceneManagement.SceneManager.SetActive(name);
            Time.LevelLoadTime = Time.time;
            if (SceneBuilder != null) SceneBuilder(name);
            SceneManagement.SceneManager.RaiseLoaded(name);
        }

        /// <summary>Destroys the scene's objects (OnDisable, OnDestroy) and resets time: a fresh start, as for a new run of the app.</summary>
        public static void Reset()
        {
            foreach (var g in SceneObjects().Where(x => x.transform.m_Parent == null).ToArray()) DestroyNow(g);
            // What an OnDestroy made on the way (e.g. an auto-instance singleton) goes as well.
            foreach (var g in SceneObjects()) { g.m_Destroyed = true; foreach (var c in g.m_Components) c.m_Destroyed = true; }
            s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_PendingDestroy.Clear(); s_Deferred.Clear();
            Exceptions.Clear(); Input.Clear();
            Loading = false; CreatingAssets = false; s_PendingScene = null; s_FixedAccumulator = 0;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = Time.fixedTime = 0;
            Time.frameCount = 0; Time.timeScale = 1;
        }

        // ---- coroutines ----------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner, m_Root = routine };
            if (routine == null) { c.m_Done = true; return c; }
            c.m_Stack.Push(routine);
            // On an inactive object the coroutine is marked done and returned without a word,
            // where Unity logs an error that the coroutine couldn't be started.
            if (!owner.m_GameObject.activeInHierarchy) { c.m_Done = true; return c; }
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in s_Coroutines.Where(x => x.m_Owner == (object)owner && match(x)).ToArray()) { c.m_Done = true; s_Coroutines.Remove(c); }
        }
        internal static bool HasCoroutine(MonoBehaviour owner, Func<Coroutine, bool> match) { return s_Coroutines.Any(x => x.m_Owner == (object)owner && !x.m_Done && match(x)); }

        static void StepCoroutines(Func<Coroutine, bool> phase)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done || c.m_StartedFrame == Time.frameCount && c.m_Wait == null && !(c.m_Wait is WaitForFixedUpdate)) continue;
                if (!phase(c) || !Ready(c)) continue;
                Step(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static bool Ready(Coroutine c)
        {
            var w = c.m_Wait;
            if (w == null) return true;
            var s = w as WaitForSeconds;
            if (s != null) return Time.time >= c.m_WaitUntil;
            var cy = w as CustomYieldInstruction;
            if (cy != null) return !cy.keepWaiting;
            var co = w as Coroutine;
            if (co != null) return co.m_Done;
            var ao = w as AsyncOperation;
            if (ao != null) return ao.isDone;
            return true;
        }

        static void Step(Coroutine c)
        {
            c.m_StartedFrame = Time.frameCount;
            while (true)
            {
                if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy) { c.m_Done = true; return; }
                var top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.m_Done = true; return; }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { c.m_Done = true; return; }
                    continue;
                }
                var cur = top.Current;
                if (cur is CustomYieldInstruction) { c.m_Wait = cur; if (((CustomYieldInstruction)cur).keepWaiting) return; continue; }
                if (cur is IEnumerator) { c.m_Stack.Push((IEnumerator)cur); continue; }
                c.m_Wait = cur;
                var ws = cur as WaitForSeconds;
                if (ws != null) c.m_WaitUntil = Time.time + ws.m_Seconds;
                var co = cur as Coroutine;
                if (co != null && co.m_Done) continue;
                return;
            }
        }

        // ---- placeholders ------------------------------------------------------------------------

        /// <summary>A blank stand-in for a serialized reference nothing sets: an asset of that type.</summary>
        public static Object CreatePlaceholder(Type type, string name)
        {
            bool saved = CreatingAssets;
            CreatingAssets = true;
            try
            {
                if (type == typeof(GameObject)) return new GameObject(name);
                if (typeof(Component).IsAssignableFrom(type))
                {
                    if (type.IsAbstract || type.IsInterface) return null;
                    var go = new GameObject(name);
                    return type == typeof(Transform) ? go.transform : go.AddComponent(type);
                }
                if (typeof(ScriptableObject).IsAssignableFrom(type)) { if (type.IsAbstract) return null; var so = ScriptableObject.CreateInstance(type); so.name = name; return so; }
                if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    var o = (Object)Activator.CreateInstance(type, true);
                    o.name = name;
                    return o;
                }
                return null;
            }
            finally { CreatingAssets = saved; }
        }
    }

    public class YieldInstruction { }
    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_WaitUntil;
        internal bool m_Done;
        internal int m_StartedFrame;
        internal string m_MethodName;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate; public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate; public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_End; public WaitForSecondsRealtime(float t) { m_End = Time.unscaledTime + t; }
        public override bool keepWaiting { get { return Time.unscaledTime < m_End; } }
    }
    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// The progress value is fixed at 0.9 until isDone and 1 after, unlike Unity's, which
        /// climbs while a load runs.
        /// </summary>
        public float progress { get { return isDone ? 1 : 0.9f; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; if (completed != null) completed(this); }
    }
}
