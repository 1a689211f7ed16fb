// Stand-in for the Unity engine's UI, Events and EventSystems modules: controls work as data and
// callbacks (a Button's click runs its onClick when interactable); nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
    public delegate void UnityAction<T0, T1, T2>(T0 a, T1 b, T2 c);
    public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }

    [Serializable]
    public abstract partial class UnityEventBase
    {
        /// <summary>A listener set in the editor (a prefab's): kept as data, so a copy calls its own copy of the target.</summary>
        [Serializable] public class PersistentCall { public Object m_Target; public string m_MethodName; }
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }
        public string GetPersistentMethodName(int i) { return m_PersistentCalls[i].m_MethodName; }
        public Object GetPersistentTarget(int i) { return m_PersistentCalls[i].m_Target; }
        public void AddPersistentListener(Object target, string method) { m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = method }); }
        protected void InvokePersistent() { foreach (var c in m_PersistentCalls.ToArray()) Runtime.Call(c.m_Target, c.m_MethodName); }
    }
    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction a) { m_Calls.Add(a); }
        public void RemoveListener(UnityAction a) { m_Calls.Remove(a); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        public void Invoke() { InvokePersistent(); foreach (var c in m_Calls.ToArray()) c(); }
    }
    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) { m_Calls.Add(a); }
        public void RemoveListener(UnityAction<T0> a) { m_Calls.Remove(a); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        /// <summary>
        /// This Invoke skips the persistent listeners of the base class, so only listeners added by
        /// code run. The two-argument Invoke below does the same. In Unity, Invoke runs the
        /// persistent listeners too.
        /// </summary>
        public void Invoke(T0 v) { foreach (var c in m_Calls.ToArray()) c(v); }
    }
    [Serializable]
    public partial class UnityEvent<T0, T1> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0, T1>> m_Calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> a) { m_Calls.Add(a); }
        public void RemoveListener(UnityAction<T0, T1> a) { m_Calls.Remove(a); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        public void Invoke(T0 a, T1 b) { foreach (var c in m_Calls.ToArray()) c(a, b); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData e); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData e); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem es) { }
        public bool used { get; private set; }
        public void Use() { used = true; }
        public GameObject selectedObject { get; set; }
        /// <summary>
        /// Reads from EventSystem.current, not from the EventSystem passed to the constructor,
        /// which this stub discards. Unity uses the one it was given.
        /// </summary>
        public BaseInputModule currentInputModule { get { return EventSystem.current == null ? null : EventSystem.current.currentInputModule; } }
    }
    public struct RaycastResult { public GameObject gameObject { get; set; } public float distance; public int index; public Vector2 screenPosition; public bool isValid { get { return gameObject != null; } } }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem es) : base(es) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int pointerId { get; set; }
        public int clickCount { get; set; } = 1;
        public InputButton button { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject rawPointerPress { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
    }

    public static partial class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, BaseEventData data);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp((PointerEventData)d);
        public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter((PointerEventData)d);
        public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit((PointerEventData)d);
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag((PointerEventData)d);
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag((PointerEventData)d);
        public static readonly EventFunction<ISubmitHandler> submitHandler = (h, d) => h.OnSubmit(d);
        public static bool Execute<T>(GameObject target, BaseEventData data, EventFunction<T> f) where T : IEventSystemHandler
        {
            if (target == null) return false;
            var hs = target.GetComponents<Component>().OfType<T>().Where(h => !(h is Behaviour) || ((Behaviour)(object)h).isActiveAndEnabled).ToArray();
            foreach (var h in hs) f(h, data);
            return hs.Length > 0;
        }
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root == null ? null : root.transform; t != null; t = t.parent)
                if (t.GetComponents<Component>().OfType<T>().Any()) return t.gameObject;
            return null;
        }
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData data, EventFunction<T> f) where T : IEventSystemHandler
        {
            var h = GetEventHandler<T>(root);
            if (h != null) Execute(h, data, f);
            return h;
        }
        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler { return go != null && go.GetComponents<Component>().OfType<T>().Any(); }
    }

    public abstract partial class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    /// <summary>The current EventSystem hands pointer input to its input module; the host's clicks come in
    /// through <see cref="Click"/> instead of a raycast.</summary>
    public partial class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        /// <summary>
        /// When no EventSystem is registered, this falls back to searching the scene, which Unity
        /// does not do.
        /// </summary>
        public static EventSystem current { get { return s_Current != null ? s_Current : FindObjectOfType<EventSystem>(); } set { s_Current = value; } }
        public GameObject currentSelectedGameObject { get; private set; }
        public GameObject firstSelectedGameObject { get; set; }
        public bool sendNavigationEvents { get; set; } = true;
        public int pixelDragThreshold { get; set; } = 10;
        public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }
        public bool alreadySelecting { get { return false; } }
        protected virtual void OnEnable() { if (s_Current == null) s_Current = this; }
        protected virtual void OnDisable() { if (s_Current == this) s_Current = null; }
        /// <summary>
        /// Only stores the object. Unity also sends deselect and select events to the old and new
        /// objects.
        /// </summary>
        public void SetSelectedGameObject(GameObject go) { currentSelectedGameObject = go; }
        public void SetSelectedGameObject(GameObject go, BaseEventData d) { currentSelectedGameObject = go; }
        /// <summary>
        /// Always false here. Unity asks the current input module.
        /// </summary>
        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int id) { return false; }
        /// <summary>
        /// Runs no raycasters. The only result is the target of a host click in progress, which
        /// Click sets, so outside Click the list comes back empty.
        /// </summary>
        public void RaycastAll(PointerEventData d, List<RaycastResult> results) { results.Clear(); if (s_HostTarget != null) results.Add(new RaycastResult { gameObject = s_HostTarget }); }
        /// <summary>
        /// Processes the module on the same object whenever it is enabled. Unity's
        /// ShouldActivateModule check and module switching do not happen here.
        /// </summary>
        protected virtual void Update() { var m = currentInputModule; if (m != null && m.enabled) m.Process(); }

        internal static GameObject s_HostTarget;
        /// <summary>A tap on target: through the current input module when there is one (it may refuse), else straight to the target.</summary>
        public static bool Click(GameObject target)
        {
            var es = current;
            var module = es == null ? null : es.currentInputModule;
            if (module == null || !module.isActiveAndEnabled) return BaseInputModule.SendClick(target, null);
            s_HostTarget = target;
            try { return module.HandleHostClick(target); }
            finally { s_HostTarget = null; }
        }
    }

    public abstract partial class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }
        public abstract void Process();
        public virtual bool ShouldActivateModule() { return enabled && gameObject.activeInHierarchy; }
        public virtual bool IsPointerOverGameObject(int pointerId) { return false; }
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }
        public virtual void UpdateModule() { }
        protected static RaycastResult FindFirstRaycast(List<RaycastResult> c) { return c.FirstOrDefault(r => r.gameObject != null); }

        /// <summary>The host's tap on a control: press, release and click on the object under the pointer.</summary>
        protected internal virtual bool HandleHostClick(GameObject target)
        {
            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current), results);
            var hit = FindFirstRaycast(results);
            return SendClick(hit.gameObject, this);
        }

        internal static bool SendClick(GameObject target, BaseInputModule module)
        {
            if (target == null) return false;
            var d = new PointerEventData(EventSystem.current) { pointerCurrentRaycast = new RaycastResult { gameObject = target }, pointerPressRaycast = new RaycastResult { gameObject = target }, eligibleForClick = true };
            var press = ExecuteEvents.ExecuteHierarchy(target, d, ExecuteEvents.pointerDownHandler);
            var click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            d.pointerPress = press ?? click;
            ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler);
            if (click != null) ExecuteEvents.Execute(click, d, ExecuteEvents.pointerClickHandler);
            return click != null || press != null;
        }
    }
    public abstract partial class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1;
        protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();
        protected bool GetPointerData(int id, out PointerEventData data, bool create)
        {
            if (!m_PointerData.TryGetValue(id, out data) && create) m_PointerData[id] = data = new PointerEventData(eventSystem) { pointerId = id };
            return data != null;
        }
    }
    public partial class StandaloneInputModule : PointerInputModule
    {
        public bool forceModuleActive { get; set; }
        /// <summary>
        /// Empty here, and so is the touch module's Process below. Unity polls mouse and keyboard
        /// input at this point.
        /// </summary>
        public override void Process() { }
    }
    public partial class TouchInputModule : PointerInputModule
    {
        public override void Process() { }
    }
    public abstract partial class BaseRaycaster : UIBehaviour { }
    public partial class PhysicsRaycaster : BaseRaycaster { }
    public partial class EventTrigger : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public partial class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }
        /// <summary>
        /// Sets the alpha at once and ignores the duration, whereas Unity fades the CanvasRenderer
        /// over time and leaves color unchanged. CrossFadeColor below likewise sets color at once
        /// and ignores useAlpha.
        /// </summary>
        public void CrossFadeAlpha(float a, float d, bool ignoreTimeScale) { var c = color; c.a = a; color = c; }
        public void CrossFadeColor(Color c, float d, bool ignoreTimeScale, bool useAlpha) { color = c; }
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetNativeSize() { }
    }
    public partial class MaskableGraphic : Graphic { public bool maskable { get; set; } = true; }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public partial class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMaxSize { get; set; } = 40;
        public int resizeTextMinSize { get; set; } = 10;
        public bool supportRichText { get; set; } = true;
        public float lineSpacing { get; set; } = 1;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        /// <summary>
        /// A rough estimate of half the font size per character, where Unity measures the font's
        /// glyphs. For example, 10 characters at size 14 give 70.
        /// </summary>
        public float preferredWidth { get { return (text ?? "").Length * fontSize * 0.5f; } }
        public float preferredHeight { get { return fontSize; } }
    }
    public partial class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum Origin360 { Bottom, Right, Top, Left }
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return m_Override ?? sprite; } set { m_Override = value; } }
        Sprite m_Override;
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public int fillOrigin { get; set; }
        public bool fillClockwise { get; set; } = true;
        public float fillAmount { get { return m_Fill; } set { m_Fill = Mathf.Clamp01(value); } }
        float m_Fill = 1;
        public bool preserveAspect { get; set; }
        public float alphaHitTestMinimumThreshold { get; set; }
    }
    public partial class RawImage : MaskableGraphic { public Texture texture { get; set; } public Rect uvRect { get; set; } }

    [Serializable]
    public partial struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }
        public Color selectedColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
        public static ColorBlock defaultColorBlock { get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, disabledColor = Color.gray, selectedColor = Color.white, colorMultiplier = 1, fadeDuration = 0.1f }; } }
    }
    public partial struct Navigation { public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 } public Mode mode { get; set; } public static Navigation defaultNavigation { get { return new Navigation { mode = Mode.Automatic }; } } }
    public partial struct SpriteState { public Sprite highlightedSprite { get; set; } public Sprite pressedSprite { get; set; } public Sprite disabledSprite { get; set; } }

    public partial class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { if (m_Interactable == value) return; m_Interactable = value; OnSetProperty(); } }
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public SpriteState spriteState { get; set; }
        public Navigation navigation { get; set; } = Navigation.defaultNavigation;
        public Transition transition { get; set; } = Transition.ColorTint;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public Animator animator { get { return GetComponent<Animator>(); } }
        public static List<Selectable> allSelectables { get { return FindObjectsOfType<Selectable>().ToList(); } }
        protected virtual void Awake() { if (targetGraphic == null) targetGraphic = GetComponent<Graphic>(); }
        protected virtual void OnSetProperty() { }
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            foreach (var g in GetComponentsInParent<CanvasGroup>()) { if (!g.interactable) return false; if (g.ignoreParentGroups) break; }
            return true;
        }
        public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
        public virtual void OnPointerDown(PointerEventData e) { }
        public virtual void OnPointerUp(PointerEventData e) { }
        public virtual void OnPointerEnter(PointerEventData e) { }
        public virtual void OnPointerExit(PointerEventData e) { }
        protected virtual void DoStateTransition(int state, bool instant) { }
    }
    public partial class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        void Press() { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
        public virtual void OnPointerClick(PointerEventData e) { if (e.button == PointerEventData.InputButton.Left) Press(); }
        public virtual void OnSubmit(BaseEventData e) { Press(); }
    }
    public partial class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff { get; set; }
        internal readonly List<Toggle> m_Toggles = new List<Toggle>();
        public IEnumerable<Toggle> ActiveToggles() { return m_Toggles.Where(t => t.isOn); }
        public bool AnyTogglesOn() { return m_Toggles.Any(t => t.isOn); }
        public void SetAllTogglesOff() { foreach (var t in m_Toggles.ToArray()) t.isOn = false; }
        public void RegisterToggle(Toggle t) { if (!m_Toggles.Contains(t)) m_Toggles.Add(t); }
        public void UnregisterToggle(Toggle t) { m_Toggles.Remove(t); }
    }
    public partial class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        [SerializeField] bool m_IsOn;
        ToggleGroup m_Group;
        public ToggleGroup group { get { return m_Group; } set { if (m_Group != null) m_Group.UnregisterToggle(this); m_Group = value; if (value != null) value.RegisterToggle(this); } }
        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
        public void SetIsOnWithoutNotify(bool v) { Set(v, false); }
        void Set(bool v, bool notify)
        {
            // The group's allowSwitchOff is never read, so the last toggle that is on in a group
            // can be turned off. Unity keeps it on when switching off is not allowed.
            if (m_IsOn == v) return;
            m_IsOn = v;
            if (v && m_Group != null) foreach (var t in m_Group.m_Toggles.ToArray()) if (t != this) t.isOn = false;
            // Enables or disables the check graphic, where Unity fades its alpha instead.
            if (graphic != null) graphic.enabled = v;
            if (notify) onValueChanged.Invoke(v);
        }
        /// <summary>
        /// Any pointer button flips the toggle here. Unity reacts only to the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData e) { if (IsActive() && IsInteractable()) isOn = !isOn; }
        public virtual void OnSubmit(BaseEventData e) { if (IsActive() && IsInteractable()) isOn = !isOn; }
    }
    public partial class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float m_Value;
        /// <summary>
        /// Changing minValue or maxValue does not re-clamp the current value here, while Unity's
        /// setters do.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public bool wholeNumbers { get; set; }
        public float value { get { return m_Value; } set { var v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
        public float normalizedValue { get { return Mathf.InverseLerp(minValue, maxValue, m_Value); } set { this.value = Mathf.Lerp(minValue, maxValue, value); } }
    }
    public partial class Scrollbar : Selectable { public float value { get; set; } public float size { get; set; } }
    public partial class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true, vertical = true, inertia = true;
        public float elasticity = 0.1f, decelerationRate = 0.135f, scrollSensitivity = 1;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public Vector2 velocity { get; set; }
        public Vector2 normalizedPosition { get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); } set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; } }
        /// <summary>
        /// These positions are only stored. Content does not move and onValueChanged is not raised,
        /// unlike in Unity.
        /// </summary>
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; } = 1;
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public void StopMovement() { velocity = Vector2.zero; }
    }
    public partial class Mask : UIBehaviour { public bool showMaskGraphic { get; set; } = true; }
    public partial class RectMask2D : UIBehaviour { }
    public partial class Shadow : UIBehaviour { public Color effectColor { get; set; } public Vector2 effectDistance { get; set; } }
    public partial class Outline : Shadow { }
    public partial class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout { get; set; }
        public float minWidth { get; set; } = -1;
        public float minHeight { get; set; } = -1;
        public float preferredWidth { get; set; } = -1;
        public float preferredHeight { get; set; } = -1;
        public float flexibleWidth { get; set; } = -1;
        public float flexibleHeight { get; set; } = -1;
    }
    public abstract partial class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
    }
    public class RectOffset { public int left, right, top, bottom; public RectOffset() { } public RectOffset(int l, int r, int t, int b) { left = l; right = r; top = t; bottom = b; } }
    public abstract partial class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; }
        public bool childControlHeight { get; set; }
    }
    public partial class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public partial class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public partial class GridLayoutGroup : LayoutGroup { public Vector2 cellSize { get; set; } = new Vector2(100, 100); public Vector2 spacing { get; set; } public int constraintCount { get; set; } }
    public partial class ContentSizeFitter : UIBehaviour { public enum FitMode { Unconstrained, MinSize, PreferredSize } public FitMode horizontalFit { get; set; } public FitMode verticalFit { get; set; } }
    public partial class AspectRatioFitter : UIBehaviour { public float aspectRatio { get; set; } = 1; }
    public partial class CanvasScaler : UIBehaviour { public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize } public ScaleMode uiScaleMode { get; set; } public Vector2 referenceResolution { get; set; } = new Vector2(800, 600); public float matchWidthOrHeight { get; set; } public float scaleFactor { get; set; } = 1; }
    public partial class GraphicRaycaster : BaseRaycaster { }
    public static partial class LayoutRebuilder
    {
        /// <summary>
        /// Both rebuild calls do nothing, since no layout is computed here.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform r) { }
        public static void MarkLayoutForRebuild(RectTransform r) { }
    }
    public partial class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        string m_Text = "";
        /// <summary>
        /// Raises onValueChanged on every set, even when the text is unchanged, and ignores
        /// characterLimit. Unity returns early on equal text and cuts the text to the limit.
        /// </summary>
        public string text { get { return m_Text; } set { m_Text = value ?? ""; onValueChanged.Invoke(m_Text); } }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public int characterLimit { get; set; }
    }
    public partial class Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public class OptionData { public string text; public Sprite image; public OptionData() { } public OptionData(string t) { text = t; } }
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int m_Value;
        /// <summary>
        /// The value is not clamped to the option list, unlike Unity, which limits it to
        /// 0..options.Count - 1. For example, 5 with three options stays 5 here.
        /// </summary>
        public int value { get { return m_Value; } set { if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(value); } }
        public void AddOptions(List<string> o) { options.AddRange(o.Select(x => new OptionData(x))); }
        public void ClearOptions() { options.Clear(); }
        public void RefreshShownValue() { }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>No network here: every request ends with a connection error.</summary>
    public partial class UnityWebRequest : IDisposable
    {
        public string url { get; set; }
        public string method { get; set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get { return isDone; } }
        public bool isHttpError { get { return false; } }
        public string error { get { return isDone ? "Cannot connect to destination host" : null; } }
        public long responseCode { get { return 0; } }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public int timeout { get; set; }
        public static UnityWebRequest Get(string url) { return new UnityWebRequest { url = url, method = "GET" }; }
        /// <summary>
        /// The data argument is dropped, so no form body is ever attached.
        /// </summary>
        public static UnityWebRequest Post(string url, string data) { return new UnityWebRequest { url = url, method = "POST" }; }
        public void SetRequestHeader(string n, string v) { }
        public AsyncOperation SendWebRequest() { isDone = true; var a = new AsyncOperation(); a.Complete(); return a; }
        public AsyncOperation Send() { return SendWebRequest(); }
        public void Dispose() { }
    }
    public partial class DownloadHandler { public string text { get { return ""; } } public byte[] data { get { return new byte[0]; } } }
    public static partial class UnityWebRequestTexture { public static UnityWebRequest GetTexture(string url) { return UnityWebRequest.Get(url); } }
    public partial class DownloadHandlerTexture : DownloadHandler { public static Texture2D GetContent(UnityWebRequest r) { return null; } public Texture2D texture { get { return null; } } }
}
