// Stand-in for the Unity engine (UnityEngine): rendering, camera, animation, particles, audio, physics
// and asset types. They keep their state and draw or play nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Texture : Object { public int width { get; set; } = 1; public int height { get; set; } = 1; public FilterMode filterMode { get; set; } public TextureWrapMode wrapMode { get; set; } }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5, RGB24 = 3 }
    public partial class Texture2D : Texture
    {
        Color[] m_Pixels = new Color[1];
        public Texture2D() { }
        public Texture2D(int w, int h) { width = w; height = h; m_Pixels = new Color[w * h]; }
        public Texture2D(int w, int h, TextureFormat f, bool mip) : this(w, h) { }
        /// <summary>
        /// Unity gives one shared 4x4 white texture. This builds a new 4x4 texture on each call,
        /// and its pixels stay default Colors with all channels 0, not white.
        /// </summary>
        public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
        public void SetPixel(int x, int y, Color c) { m_Pixels[y * width + x] = c; }
        /// <summary>
        /// Outside coordinates are always clamped, whatever wrapMode is. Unity repeats them under
        /// Repeat, the default. SetPixel indexes y * width + x unclamped, so x = width on row 0
        /// lands on the first pixel of row 1.
        /// </summary>
        public Color GetPixel(int x, int y) { return m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public void SetPixels(Color[] c) { m_Pixels = (Color[])c.Clone(); }
        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
        public void Apply() { }
        /// <summary>
        /// This only checks that data is non-empty: nothing is decoded, and the size and pixels
        /// stay as they were. Unity decodes PNG or JPG, resizes the texture, and returns false for
        /// data it cannot read.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        /// <summary>
        /// Both encoders return empty arrays, where Unity returns the encoded image.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
        public byte[] EncodeToJPG() { return new byte[0]; }
    }
    public partial class RenderTexture : Texture { }
    public partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot is kept exactly as passed to Create, where Unity's pivot is given in pixels.
        /// The bounds are centred on the origin whatever the pivot; for example, a 200x100 rect at
        /// 100 pixels per unit gives size (2, 1, 0).
        /// </summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
        public static Sprite Create(Texture2D tex, Rect r, Vector2 pivot) { return Create(tex, r, pivot, 100); }
        public static Sprite Create(Texture2D tex, Rect r, Vector2 pivot, float ppu) { return new Sprite { texture = tex, rect = r, pivot = pivot, pixelsPerUnit = ppu, name = tex == null ? "" : tex.name }; }
    }
    public partial class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        /// <summary>
        /// This makes a shader for any name, where Unity returns null for an unknown one.
        /// </summary>
        public static Shader Find(string n) { return new Shader { name = n }; }
        public static int PropertyToID(string n) { int id; if (!s_Ids.TryGetValue(n, out id)) s_Ids[n] = id = s_Ids.Count + 1; return id; }
    }
    public partial class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Material() { }
        public Material(Shader s) { shader = s; }
        /// <summary>
        /// Only the shader, colour, name and property table are copied. Unity's copy constructor
        /// also copies mainTexture, its offset and scale, and renderQueue.
        /// </summary>
        public Material(Material m) { shader = m.shader; color = m.color; name = m.name; foreach (var p in m.m_Props) m_Props[p.Key] = p.Value; }
        public Shader shader { get; set; }
        /// <summary>
        /// The colour is stored under the string "_Color", while the int overloads use "#" plus the
        /// id. So SetColor(PropertyToID("_Color")) is not seen here, whereas in Unity both forms
        /// reach one property.
        /// </summary>
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        /// <summary>
        /// This is kept apart from SetTexture. In Unity, mainTexture is the shader's main texture
        /// property.
        /// </summary>
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public int renderQueue { get; set; }
        T Get<T>(string k, T d) { object v; return m_Props.TryGetValue(k, out v) && v is T ? (T)v : d; }
        public void SetColor(string n, Color c) { m_Props[n] = c; }
        public void SetColor(int id, Color c) { m_Props["#" + id] = c; }
        public Color GetColor(string n) { return Get(n, Color.white); }
        public Color GetColor(int id) { return Get("#" + id, Color.white); }
        public void SetFloat(string n, float f) { m_Props[n] = f; }
        public void SetFloat(int id, float f) { m_Props["#" + id] = f; }
        public float GetFloat(string n) { return Get(n, 0f); }
        public float GetFloat(int id) { return Get("#" + id, 0f); }
        /// <summary>
        /// The value is stored as an int, and GetFloat returns only floats, so GetFloat after
        /// SetInt gives 0. Unity stores it as a float.
        /// </summary>
        public void SetInt(string n, int v) { m_Props[n] = v; }
        public void SetVector(string n, Vector4 v) { m_Props[n] = v; }
        public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
        public void SetTexture(string n, Texture t) { m_Props[n] = t; }
        public Texture GetTexture(string n) { return Get<Texture>(n, null); }
        public void SetTextureOffset(string n, Vector2 o) { m_Props[n + "_ST"] = o; }
        /// <summary>
        /// This is always true, where Unity says false for properties the shader lacks.
        /// </summary>
        public bool HasProperty(string n) { return true; }
        public void EnableKeyword(string k) { m_Props["kw:" + k] = true; }
        public void DisableKeyword(string k) { m_Props.Remove("kw:" + k); }
        public void CopyPropertiesFromMaterial(Material m) { foreach (var p in m.m_Props) m_Props[p.Key] = p.Value; }
        public bool SetPass(int pass) { return true; }
    }
    public partial class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        /// <summary>
        /// This is an array separate from colors, where in Unity both are views of the same vertex
        /// colours.
        /// </summary>
        public Color32[] colors32 { get; set; } = new Color32[0];
        public int[] triangles { get; set; } = new int[0];
        public int subMeshCount { get; set; } = 1;
        public int vertexCount { get { return vertices.Length; } }
        Bounds m_Bounds = new Bounds(Vector3.zero, Vector3.one);
        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }
        /// <summary>
        /// uv2 and colors32 are left as they were, whereas Unity's Clear empties all vertex data.
        /// </summary>
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; normals = new Vector3[0]; }
        /// <summary>
        /// This gives zero vectors instead of computing normals.
        /// </summary>
        public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { m_Bounds = new Bounds(); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            m_Bounds = b;
        }
        public void RecalculateTangents() { }
        public void SetVertices(List<Vector3> v) { vertices = v.ToArray(); }
        public void SetTriangles(int[] t, int sub) { triangles = t; }
        public void SetTriangles(List<int> t, int sub) { triangles = t.ToArray(); }
        /// <summary>
        /// The channel is ignored and uv is always written, where Unity writes channel 1 to uv2.
        /// SetTriangles likewise ignores the submesh.
        /// </summary>
        public void SetUVs(int ch, List<Vector2> u) { uv = u.ToArray(); }
        public void SetColors(List<Color> c) { colors = c.ToArray(); }
        public void MarkDynamic() { }
        public void UploadMeshData(bool noLonger) { }
    }
    public partial class Font : Object { }
    public partial class GUIText : Behaviour { public string text { get; set; } }
    public partial class GUITexture : Behaviour { public Texture texture { get; set; } }
    public partial class AudioClip : Object { public float length { get; set; } = 1; public int samples { get; set; } public int frequency { get; set; } = 44100; }
    public partial class AnimationClip : Object { public float length { get; set; } = 1; public bool legacy { get; set; } public WrapMode wrapMode { get; set; } }
    public partial class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; set; } = new AnimationClip[0]; }

    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public partial class Renderer : Component
    {
        Material[] m_Materials = { new Material() };
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Here this means enabled and active, where Unity means currently rendered by some camera.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        /// <summary>
        /// This returns the shared Material itself, where Unity first gives the renderer its own
        /// copy. A change here therefore reaches every renderer holding that Material.
        /// </summary>
        public Material material { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }
        public Material[] sharedMaterials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }
        /// <summary>
        /// Only a MeshFilter's mesh counts, so sprites are ignored. Rotation never widens the box.
        /// For example, a unit mesh on an object at (3,0,0) with scale 2 gives centre (3,0,0) and
        /// size (2,2,2).
        /// </summary>
        public Bounds bounds { get { var mf = GetComponent<MeshFilter>(); var b = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(); b.center = transform.TransformPoint(b.center); b.size = Vector3.Scale(b.size, transform.lossyScale); return b; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; }
        public int sortingLayerID { get; set; }
        public bool receiveShadows { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; }
        public void GetPropertyBlock(MaterialPropertyBlock b) { }
        public void SetPropertyBlock(MaterialPropertyBlock b) { }
    }
    public partial class MaterialPropertyBlock { public void SetColor(string n, Color c) { } public void SetFloat(string n, float f) { } public void SetColor(int n, Color c) { } public void SetFloat(int n, float f) { } public void Clear() { } }
    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } public Transform[] bones { get; set; } = new Transform[0]; public Transform rootBone { get; set; } }
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; }
    }
    public partial class LineRenderer : Renderer { public int positionCount { get; set; } public void SetPosition(int i, Vector3 p) { } public float startWidth { get; set; } public float endWidth { get; set; } }
    public partial class TrailRenderer : Renderer { public float time { get; set; } public bool emitting { get; set; } = true; public void Clear() { } }
    public partial class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
        /// <summary>
        /// This returns the shared mesh itself, where Unity first swaps in a copy owned by the
        /// filter.
        /// </summary>
        public Mesh mesh { get { if (m_Mesh == null) m_Mesh = new Mesh(); return m_Mesh; } set { m_Mesh = value; } }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public partial class Camera : Behaviour
    {
        /// <summary>
        /// If no camera is tagged MainCamera this falls back to any camera, where Unity returns
        /// null.
        /// </summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? FindObjectOfType<Camera>(); } }
        public float orthographicSize { get; set; } = 5;
        public bool orthographic { get; set; }
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public float depth { get; set; }
        /// <summary>
        /// The setter drops the value, unlike Unity's overridable aspect. pixelWidth and
        /// pixelHeight also ignore rect.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } set { } }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; }
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        float HalfHeight(float z) { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * Mathf.Max(z, 0.0001f); }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var l = transform.InverseTransformPoint(p);
            var h = HalfHeight(l.z);
            return new Vector3(0.5f + l.x / (2 * h * aspect), 0.5f + l.y / (2 * h), l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var h = HalfHeight(v.z);
            return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2 * h * aspect, (v.y - 0.5f) * 2 * h, v.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z)); }
        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        /// <summary>
        /// The ray starts at the camera position even for orthographic cameras. Unity starts it on
        /// the near plane, so orthographic rays there run parallel.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 s) { var o = transform.position; return new Ray(o, ScreenToWorldPoint(new Vector3(s.x, s.y, 1)) - o); }
        public Ray ViewportPointToRay(Vector3 v) { var o = transform.position; return new Ray(o, ViewportToWorldPoint(new Vector3(v.x, v.y, 1)) - o); }
        public void Render() { }
    }
    public enum LightType { Spot, Directional, Point }
    public enum LightShadows { None, Hard, Soft }
    public partial class Light : Behaviour { public float intensity { get; set; } = 1; public Color color { get; set; } = Color.white; public float shadowStrength { get; set; } = 1; public LightShadows shadows { get; set; } public LightType type { get; set; } public float range { get; set; } = 10; }
    public enum AmbientMode { Skybox, Trilight, Flat = 3 }
    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
    public static partial class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
        public static float ambientIntensity { get; set; } = 1;
        public static AmbientMode ambientMode { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static FogMode fogMode { get; set; }
        public static Material skybox { get; set; }
        public static Light sun { get; set; }
    }
    public enum ShadowQuality { Disable, HardOnly, All }
    public static partial class QualitySettings
    {
        static int s_Level = 2;
        /// <summary>
        /// The names are fixed and the level starts at 2. In Unity both come from the project's
        /// quality settings.
        /// </summary>
        public static string[] names { get { return new[] { "Low", "Medium", "High" }; } }
        public static int GetQualityLevel() { return s_Level; }
        public static void SetQualityLevel(int i) { s_Level = Mathf.Clamp(i, 0, names.Length - 1); Debug.Log("QualitySettings: level " + s_Level); }
        public static void SetQualityLevel(int i, bool applyExpensive) { SetQualityLevel(i); }
        public static float shadowDistance { get; set; } = 50;
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; }
        public static int pixelLightCount { get; set; }
        public static int masterTextureLimit { get; set; }
    }
    public static partial class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }
        public static void DrawCube(Vector3 c, Vector3 s) { }
        public static void DrawWireCube(Vector3 c, Vector3 s) { }
        public static void DrawSphere(Vector3 c, float r) { }
        public static void DrawWireSphere(Vector3 c, float r) { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
        public static void DrawIcon(Vector3 c, string n) { }
        public static void DrawIcon(Vector3 c, string n, bool scale) { }
        public static void DrawMesh(Mesh m, Vector3 p, Quaternion r, Vector3 s) { }
    }
    public static partial class Graphics
    {
        public static void DrawMeshNow(Mesh m, Vector3 p, Quaternion r) { }
        public static void DrawMeshNow(Mesh m, Matrix4x4 mtx) { }
        public static void DrawMesh(Mesh m, Vector3 p, Quaternion r, Material mat, int layer) { }
    }

    public partial struct AnimatorStateInfo
    {
        internal int m_Hash; internal float m_Time;
        public float normalizedTime { get { return m_Time; } }
        /// <summary>
        /// length is always 1, so normalizedTime is the seconds since Play, not elapsed time
        /// divided by the state's length. IsTag is always false.
        /// </summary>
        public float length { get { return 1; } }
        public int shortNameHash { get { return m_Hash; } }
        public int fullPathHash { get { return m_Hash; } }
        public bool IsName(string n) { return Animator.StringToHash(n) == m_Hash; }
        public bool IsTag(string t) { return false; }
    }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    /// <summary>Keeps its parameters and the state last played; animates nothing.</summary>
    public partial class Animator : Behaviour
    {
        readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
        int m_State;
        float m_StateStart;
        public float speed { get; set; } = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool isInitialized { get { return true; } }
        public Avatar avatar { get; set; }
        /// <summary>
        /// For example, "a" gives 23 * 31 + 97 = 810. These ids need not match Unity's hashes.
        /// </summary>
        public static int StringToHash(string n) { unchecked { int h = 23; foreach (var c in n) h = h * 31 + c; return h; } }
        public void SetTrigger(string n) { SetTrigger(StringToHash(n)); }
        /// <summary>
        /// A trigger stays set until ResetTrigger or Rebind, where Unity clears it once a
        /// transition uses it. GetBool reads triggers too.
        /// </summary>
        public void SetTrigger(int id) { m_Params[id] = true; }
        public void ResetTrigger(string n) { ResetTrigger(StringToHash(n)); }
        public void ResetTrigger(int id) { m_Params[id] = false; }
        public void SetBool(string n, bool v) { m_Params[StringToHash(n)] = v; }
        public void SetBool(int id, bool v) { m_Params[id] = v; }
        public bool GetBool(string n) { return GetBool(StringToHash(n)); }
        public bool GetBool(int id) { object v; return m_Params.TryGetValue(id, out v) && v is bool && (bool)v; }
        public void SetFloat(string n, float v) { m_Params[StringToHash(n)] = v; }
        public void SetFloat(int id, float v) { m_Params[id] = v; }
        public void SetFloat(string n, float v, float damp, float dt) { SetFloat(n, v); }
        public float GetFloat(string n) { object v; return m_Params.TryGetValue(StringToHash(n), out v) && v is float ? (float)v : 0; }
        public void SetInteger(string n, int v) { m_Params[StringToHash(n)] = v; }
        public void SetInteger(int id, int v) { m_Params[id] = v; }
        public int GetInteger(string n) { object v; return m_Params.TryGetValue(StringToHash(n), out v) && v is int ? (int)v : 0; }
        public void Play(string s) { Play(StringToHash(s)); }
        public void Play(string s, int layer) { Play(s); }
        public void Play(string s, int layer, float t) { Play(s); }
        public void Play(int h) { m_State = h; m_StateStart = Time.time; }
        public void Play(int h, int layer) { Play(h); }
        public void Play(int h, int layer, float t) { Play(h); }
        /// <summary>
        /// The switch is instant, and IsInTransition stays false.
        /// </summary>
        public void CrossFade(string s, float d) { Play(s); }
        public void CrossFade(string s, float d, int layer) { Play(s); }
        public void CrossFadeInFixedTime(string s, float d) { Play(s); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { m_Hash = m_State, m_Time = Time.time - m_StateStart }; }
        public bool IsInTransition(int layer) { return false; }
        public void Rebind() { m_Params.Clear(); }
        public void Update(float dt) { }
        /// <summary>
        /// This is true for any hash, where Unity says false for states the controller lacks.
        /// </summary>
        public bool HasState(int layer, int hash) { return true; }
        public int layerCount { get { return 1; } }
        public void SetLayerWeight(int l, float w) { }
    }
    public partial class Avatar : Object { }
    public partial class AnimationState { public float speed { get; set; } = 1; public float time { get; set; } public float length { get { return 1; } } public float normalizedTime { get; set; } public string name { get; set; } public WrapMode wrapMode { get; set; } }
    public partial class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        /// <summary>
        /// This makes a state for any name, where Unity returns null when there is no clip of that
        /// name.
        /// </summary>
        public AnimationState this[string n] { get { AnimationState s; if (!m_States.TryGetValue(n, out s)) m_States[n] = s = new AnimationState { name = n }; return s; } }
        public bool Play() { isPlaying = true; return true; }
        /// <summary>
        /// This succeeds for any name. isPlaying stays true until Stop, and IsPlaying ignores the
        /// name.
        /// </summary>
        public bool Play(string n) { isPlaying = true; return true; }
        public bool Play(string n, PlayMode m) { return Play(n); }
        public void CrossFade(string n) { isPlaying = true; }
        public void CrossFade(string n, float f) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(string n) { isPlaying = false; }
        public bool IsPlaying(string n) { return isPlaying; }
        public void Rewind() { }
        public void Sample() { }
        public IEnumerator GetEnumerator() { return m_States.Values.GetEnumerator(); }
    }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    /// <summary>Keeps whether it plays; emits nothing.</summary>
    public partial class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant, constantMin, constantMax;
            public MinMaxCurve(float c) { constant = constantMin = constantMax = c; }
            public static implicit operator MinMaxCurve(float c) { return new MinMaxCurve(c); }
        }
        public struct MinMaxGradient
        {
            public Color color, colorMin, colorMax;
            public MinMaxGradient(Color c) { color = colorMin = colorMax = c; }
            public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient(c); }
        }
        public class MainModule
        {
            public float duration { get; set; } = 5;
            public bool loop { get; set; } = true;
            public MinMaxGradient startColor { get; set; }
            public MinMaxCurve startSize { get; set; }
            public MinMaxCurve startSpeed { get; set; }
            public MinMaxCurve startLifetime { get; set; }
            public MinMaxCurve startDelay { get; set; }
            public float simulationSpeed { get; set; } = 1;
            public bool playOnAwake { get; set; } = true;
            public int maxParticles { get; set; } = 1000;
            public ParticleSystemSimulationSpace simulationSpace { get; set; }
        }
        public class EmissionModule { public bool enabled { get; set; } = true; public MinMaxCurve rateOverTime { get; set; } public MinMaxCurve rateOverDistance { get; set; } public float rateOverTimeMultiplier { get; set; } }
        public class ShapeModule { public bool enabled { get; set; } = true; public float radius { get; set; } = 1; }
        readonly MainModule m_Main = new MainModule();
        readonly EmissionModule m_Emission = new EmissionModule();
        readonly ShapeModule m_Shape = new ShapeModule();
        public MainModule main { get { return m_Main; } }
        public EmissionModule emission { get { return m_Emission; } }
        public ShapeModule shape { get { return m_Shape; } }
        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        public bool isPaused { get; private set; }
        public bool isEmitting { get { return isPlaying; } }
        public int particleCount { get; private set; }
        public float time { get; set; }
        public float duration { get { return m_Main.duration; } }
        public bool loop { get { return m_Main.loop; } set { m_Main.loop = value; } }
        public Color startColor { get; set; }
        public float startSize { get; set; }
        public float startLifetime { get; set; }
        public float startSpeed { get; set; }
        public float playbackSpeed { get; set; } = 1;
        public bool playOnAwake { get; set; }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { isPlaying = true; isPaused = false; if (withChildren) foreach (var c in Children()) c.Play(false); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior b) { isPlaying = false; if (b == ParticleSystemStopBehavior.StopEmittingAndClear) particleCount = 0; if (withChildren) foreach (var c in Children()) c.Stop(false, b); }
        public void Pause() { Pause(true); }
        /// <summary>
        /// withChildren is ignored, so child systems keep running. Clear(bool) likewise ignores it.
        /// </summary>
        public void Pause(bool withChildren) { isPaused = true; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { particleCount = 0; }
        /// <summary>
        /// particleCount grows only here and falls only on Clear or a clearing Stop; particles
        /// never expire.
        /// </summary>
        public void Emit(int n) { particleCount += n; }
        public void Simulate(float t) { time = t; }
        public void Simulate(float t, bool withChildren, bool restart) { time = t; }
        public bool IsAlive() { return isPlaying || particleCount > 0; }
        public bool IsAlive(bool withChildren) { return IsAlive(); }
        IEnumerable<ParticleSystem> Children() { return GetComponentsInChildren<ParticleSystem>().Where(p => p != this); }
    }
    public partial class ParticleSystemRenderer : Renderer { }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public float spatialBlend { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause, even for a clip that does not loop, and time
        /// never advances.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float d) { Play(); }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float v) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v) { }
    }
    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>
        /// Only the transform's position and lossyScale are used. For example, a BoxCollider of
        /// size (2,2,2) at scale 1 gives size (1,1,1), where Unity gives (2,2,2).
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }
    public partial class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
    public partial class SphereCollider : Collider { public float radius { get; set; } = 0.5f; public Vector3 center { get; set; } }
    public partial class CapsuleCollider : Collider { public float radius { get; set; } = 0.5f; public float height { get; set; } = 2; public Vector3 center { get; set; } }
    public partial class MeshCollider : Collider { public Mesh sharedMesh { get; set; } public bool convex { get; set; } }
    public enum ForceMode { Force, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112, FreezeAll = 126 }
    public partial class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        /// <summary>
        /// This moves the transform at once, where Unity moves the body in the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        /// <summary>
        /// Only velocity changes; nothing moves the body or applies gravity. Acceleration divides
        /// by mass here, which Unity's does not. For example, Force with mass 2, f (0,10,0) and
        /// fixedDeltaTime 0.02 adds 0.1 to y.
        /// </summary>
        public void AddForce(Vector3 f, ForceMode m) { velocity += m == ForceMode.Impulse || m == ForceMode.VelocityChange ? f / (m == ForceMode.Impulse ? mass : 1) : f * Time.fixedDeltaTime / mass; }
        public void AddTorque(Vector3 t) { }
        public void AddTorque(Vector3 t, ForceMode m) { }
        public void Sleep() { velocity = Vector3.zero; }
        public void WakeUp() { }
    }
    public partial struct RaycastHit { public Vector3 point { get; set; } public Vector3 normal { get; set; } public float distance { get; set; } public Collider collider { get; set; } public Transform transform { get { return collider == null ? null : collider.transform; } } }
    public partial class Collision { public GameObject gameObject { get; set; } public Collider collider { get; set; } public Transform transform { get { return gameObject == null ? null : gameObject.transform; } } }
    /// <summary>No physics scene: rays hit nothing.</summary>
    public static partial class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool Raycast(Ray r, out RaycastHit hit) { hit = default(RaycastHit); return false; }
        public static bool Raycast(Ray r, out RaycastHit hit, float d) { hit = default(RaycastHit); return false; }
        public static bool Raycast(Ray r, out RaycastHit hit, float d, int mask) { hit = default(RaycastHit); return false; }
        public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hit, float dist) { hit = default(RaycastHit); return false; }
        public static bool Raycast(Vector3 o, Vector3 d, float dist) { return false; }
        public static RaycastHit[] RaycastAll(Ray r) { return new RaycastHit[0]; }
        public static Collider[] OverlapSphere(Vector3 p, float r) { return new Collider[0]; }
    }
    public static partial class LayerMask
    {
        static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>
        /// An unknown non-empty name is appended as a new layer (6, then 7), where Unity returns
        /// -1.
        /// </summary>
        public static int NameToLayer(string n) { var i = s_Names.IndexOf(n); if (i < 0 && !string.IsNullOrEmpty(n)) { s_Names.Add(n); i = s_Names.Count - 1; } return i; }
        public static string LayerToName(int i) { return i >= 0 && i < s_Names.Count ? s_Names[i] : ""; }
        public static int GetMask(params string[] names) { int m = 0; foreach (var n in names) m |= 1 << NameToLayer(n); return m; }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public partial class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1;
        public float planeDistance { get; set; } = 100;
        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas { get { var c = this; foreach (var p in GetComponentsInParent<Canvas>(true)) c = p; return c; } }
        public static void ForceUpdateCanvases() { }
    }
    public partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
    public partial class CanvasRenderer : Component { public void SetAlpha(float a) { } public float GetAlpha() { return 1; } public void SetColor(Color c) { } }
    public static partial class RectTransformUtility
    {
        /// <summary>
        /// The screen point comes back unchanged, where Unity converts it into the rectangle's
        /// local space. RectangleContainsScreenPoint is always true.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform r, Vector2 s, Camera c, out Vector2 local) { local = s; return true; }
        public static bool RectangleContainsScreenPoint(RectTransform r, Vector2 s, Camera c) { return true; }
        public static Vector2 WorldToScreenPoint(Camera c, Vector3 p) { return c == null ? (Vector2)p : (Vector2)c.WorldToScreenPoint(p); }
    }
    public partial class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
        public void SetKeys(GradientColorKey[] c, GradientAlphaKey[] a) { colorKeys = c; alphaKeys = a; }
        public Color Evaluate(float t)
        {
            // Alpha keys are ignored. For example, red at 0 and blue at 1 give (0.75, 0, 0.25, 1)
            // at t = 0.25.
            if (colorKeys.Length == 0) return Color.white;
            var ks = colorKeys.OrderBy(k => k.time).ToArray();
            if (t <= ks[0].time) return ks[0].color;
            for (int i = 0; i < ks.Length - 1; i++)
                if (t <= ks[i + 1].time) return Color.Lerp(ks[i].color, ks[i + 1].color, Mathf.InverseLerp(ks[i].time, ks[i + 1].time, t));
            return ks[ks.Length - 1].color;
        }
    }
    public partial struct GradientColorKey { public Color color; public float time; public GradientColorKey(Color c, float t) { color = c; time = t; } }
    public partial struct GradientAlphaKey { public float alpha; public float time; public GradientAlphaKey(float a, float t) { alpha = a; time = t; } }
    public static partial class Handheld { public static void Vibrate() { } }
    public static partial class SystemInfo
    {
        /// <summary>
        /// These are fixed host values, not the device's.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "host-device"; } }
        public static string deviceModel { get { return "Host"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
    }
}

namespace UnityEngine.Audio
{
    public partial class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
        /// <summary>
        /// Any name is accepted, where Unity returns false for unexposed parameters. FindSnapshot
        /// makes a snapshot for any name, and TransitionTo switches at once.
        /// </summary>
        public bool SetFloat(string n, float v) { m_Params[n] = v; return true; }
        public bool GetFloat(string n, out float v) { return m_Params.TryGetValue(n, out v); }
        public AudioMixerSnapshot FindSnapshot(string n) { return new AudioMixerSnapshot { name = n, audioMixer = this }; }
        internal AudioMixerSnapshot m_Current;
    }
    public partial class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }
        public void TransitionTo(float t) { if (audioMixer != null) audioMixer.m_Current = this; }
    }
    public partial class AudioMixerGroup : Object { public AudioMixer audioMixer { get; set; } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public partial struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return true; } }
        public bool IsValid() { return name != null; }
    }
    /// <summary>Scenes are built by the host (Runtime.SceneBuilder); a load happens at the end of the frame.</summary>
    public static partial class SceneManager
    {
        public static string[] BuildScenes = { "menu", "game" };
        static Scene s_Active = new Scene { name = "", buildIndex = -1 };
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCountInBuildSettings { get { return BuildScenes.Length; } }
        public static Scene GetActiveScene() { return s_Active; }
        internal static void SetActive(string n) { s_Active = new Scene { name = n, buildIndex = Array.IndexOf(BuildScenes, n) }; }
        internal static void RaiseLoaded(string n) { if (sceneLoaded != null) sceneLoaded(s_Active, LoadSceneMode.Single); }
        public static void LoadScene(string name) { Runtime.RequestScene(name); }
        /// <summary>
        /// The mode is ignored: an additive load runs as a single one, and sceneLoaded reports
        /// Single.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode m) { LoadScene(name); }
        public static void LoadScene(int index) { LoadScene(BuildScenes[index]); }
        public static AsyncOperation LoadSceneAsync(string name) { LoadScene(name); var a = new AsyncOperation(); a.Complete(); return a; }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode m) { return LoadSceneAsync(name); }
        public static AsyncOperation LoadSceneAsync(int index) { return LoadSceneAsync(BuildScenes[index]); }
    }
}

namespace UnityEngine.Assertions
{
    public static partial class Assert
    {
        public static void IsTrue(bool c) { if (!c) throw new AssertionException("Value was False", null); }
        public static void IsTrue(bool c, string m) { if (!c) throw new AssertionException(m, null); }
        public static void IsFalse(bool c) { IsTrue(!c); }
        public static void IsFalse(bool c, string m) { IsTrue(!c, m); }
        public static void IsNotNull(object o) { IsTrue(o != null && !(o is Object && (Object)o == null), "Value was Null"); }
        public static void IsNotNull(object o, string m) { IsTrue(o != null && !(o is Object && (Object)o == null), m); }
        public static void IsNull(object o) { IsTrue(o == null || o is Object && (Object)o == null, "Value was not Null"); }
        public static void AreEqual<T>(T a, T b) { IsTrue(Equals(a, b), "Values are not equal"); }
        public static void AreEqual<T>(T a, T b, string m) { IsTrue(Equals(a, b), m); }
        public static void AreNotEqual<T>(T a, T b) { IsTrue(!Equals(a, b), "Values are equal"); }
    }
    /// <summary>
    /// The user message is dropped, where Unity adds it to Message.
    /// </summary>
    public class AssertionException : Exception { public AssertionException(string m, string u) : base(m) { } }
}
