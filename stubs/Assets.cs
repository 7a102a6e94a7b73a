// Stand-in for Unity's assets and asset-like components: Resources (registered prefabs, blank
// placeholders for missing art), PlayerPrefs (a JSON file), JsonUtility (System.Text.Json over
// serialized fields), Texture/Sprite/AudioClip/Material, renderers, AudioSource, Camera,
// ParticleSystem and GUIStyle. They hold what is set; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<(string, Type), Object> sPlaceholders = new Dictionary<(string, Type), Object>();

        // The object and its tree become a prefab asset: out of the scene, kept across scene loads.
        public static void Register(string path, GameObject prefab)
        {
            prefab.transform.Detach();
            Engine.sRoots.Remove(prefab);
            prefab.SetAssetTree(true);
            sPrefabs[path] = prefab;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        /// <summary>
        /// Without a type, this stub hands back an AudioClip placeholder. Unity's
        /// Resources.Load(path) returns whatever asset lies at the path, of any type, or null.
        /// </summary>
        public static Object Load(string path) { return Load(path, typeof(AudioClip)); }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject))
            {
                return sPrefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
            }
            // Any path asked for with a non-GameObject type yields a cached blank asset named
            // after the path, whereas Unity returns null for an asset it cannot find.
            if (!sPlaceholders.TryGetValue((path, type), out Object asset))
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = path;
                sPlaceholders[(path, type)] = asset;
            }
            return asset;
        }
    }

    // Kept in persistentDataPath/PlayerPrefs.json, read on first use, written after every change.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> sValues;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (sValues == null)
                {
                    sValues = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath));
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        {
                            JsonElement v = p.Value;
                            sValues[p.Name] = v.ValueKind == JsonValueKind.String ? v.GetString()
                                : v.ValueKind != JsonValueKind.Number ? v.GetRawText()
                                : v.TryGetInt32(out int i) ? i : (object)(float)v.GetDouble();
                        }
                    }
                }
                return sValues;
            }
        }

        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && !(v is string) ? Convert.ToInt32(v) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && !(v is string) ? Convert.ToSingle(v) : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void Save()
        {
            JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, options));
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Every change rewrites the file at once, whereas Unity's PlayerPrefs keep changes in
            // memory until Save is called or the application quits.
            Save();
        }
    }

    // Public instance fields and [SerializeField] private ones, no properties, as Unity serializes.
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions sCompact = Options(false);
        private static readonly JsonSerializerOptions sPretty = Options(true);

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? sPretty : sCompact);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type) { return JsonSerializer.Deserialize(json, type, sCompact); }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
            {
                foreach (FieldInfo f in SerializedFields(objectToOverwrite.GetType()))
                {
                    if (f.Name == p.Name)
                    {
                        f.SetValue(objectToOverwrite, p.Value.Deserialize(f.FieldType, sCompact));
                    }
                }
            }
        }

        private static JsonSerializerOptions Options(bool pretty)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(Modify);
            return new JsonSerializerOptions
            {
                TypeInfoResolver = resolver,
                WriteIndented = pretty,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                AllowTrailingCommas = true,
                ReadCommentHandling = JsonCommentHandling.Skip
            };
        }

        private static void Modify(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            info.Properties.Clear();
            foreach (FieldInfo f in SerializedFields(info.Type))
            {
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = o => f.GetValue(o) ?? Blank(f.FieldType);
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
            if (info.CreateObject == null && !info.Type.IsAbstract && !info.Type.IsInterface)
            {
                Type t = info.Type;
                info.CreateObject = () => Activator.CreateInstance(t, true);
            }
        }

        // Unity writes a null string, list or serializable class as an empty one.
        private static object Blank(Type t)
        {
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            bool plain = !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
            return plain && (t.IsDefined(typeof(SerializableAttribute), false) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) ? Activator.CreateInstance(t) : null;
        }

        private static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                int at = 0;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), true)
                        && !list.Exists(x => x.Name == f.Name))
                    {
                        list.Insert(at++, f);
                    }
                }
            }
            return list;
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Placeholder clips last one second. In Unity, length is the clip's real duration and is
        /// read-only.
        /// </summary>
        public float length { get; set; } = 1f;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();

        private Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mTextures = new Dictionary<string, Texture>(source.mTextures);
            mOffsets = new Dictionary<string, Vector2>(source.mOffsets);
        }

        public Color color { get; set; } = Color.white;

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetTexture(string name, Texture value) { mTextures[name] = value; }
        public Texture GetTexture(string name) { return mTextures.TryGetValue(name, out Texture t) ? t : null; }
        public void SetTextureOffset(string name, Vector2 value) { mOffsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return mOffsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
        internal override Object CloneAsset() { return new Material(this); }
    }

    public class Renderer : Component
    {
        private Material mShared;
        private Material mOwn;

        public bool enabled { get; set; } = true;

        // The first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (mOwn is null)
                {
                    mOwn = mShared is null ? (Material)Activator.CreateInstance(typeof(Material), true) : new Material(mShared);
                    mOwn.name = (mShared is null ? "Default-Material" : mShared.name) + " (Instance)";
                }
                return mOwn;
            }
            set { mOwn = value; }
        }

        public Material sharedMaterial
        {
            get { return mOwn ?? mShared; }
            set
            {
                mShared = value;
                mOwn = null;
            }
        }

        /// <summary>
        /// Only one material is held: the getter gives a one-element array and the setter keeps
        /// just the first entry. Unity keeps one material per slot.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }

        internal override void OnCloned()
        {
            if (!(mOwn is null))
            {
                mShared = mOwn;
                mOwn = null;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] mPositions = new Vector3[0];

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public int positionCount { get { return mPositions.Length; } set { Array.Resize(ref mPositions, Math.Max(0, value)); } }
        public void SetPositions(Vector3[] positions) { Array.Copy(positions, mPositions, Math.Min(positions.Length, mPositions.Length)); }
        public void SetPosition(int index, Vector3 position) { mPositions[index] = position; }
        public Vector3 GetPosition(int index) { return mPositions[index]; }
    }

    // Plays until Stop/Pause, or until the clip's length has passed when not looping.
    public class AudioSource : Behaviour
    {
        private bool mPlaying;
        private bool mPaused;
        private double mStart;
        private float mPausedAt;
        private double mOneShotUntil;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        private float Elapsed { get { return mPaused ? mPausedAt : (float)(Engine.sTime - mStart); } }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled)
                {
                    return false;
                }
                if (mOneShotUntil > Engine.sTime + 1e-6)
                {
                    return true;
                }
                return mPlaying && !mPaused && !(clip is null) && (loop || Elapsed < clip.length - 1e-6);
            }
        }

        public float time
        {
            get { return clip is null || clip.length <= 0f ? 0f : loop ? Elapsed % clip.length : Math.Min(Elapsed, clip.length); }
            set { mStart = Engine.sTime - value; }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            mPlaying = true;
            mPaused = false;
            mStart = Engine.sTime;
        }

        public void Pause()
        {
            if (mPlaying && !mPaused)
            {
                mPausedAt = Elapsed;
                mPaused = true;
            }
        }

        public void UnPause()
        {
            if (mPaused)
            {
                mStart = Engine.sTime - mPausedAt;
                mPaused = false;
            }
        }

        public void Stop()
        {
            mPlaying = false;
            mPaused = false;
            mOneShotUntil = 0;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (isActiveAndEnabled && !(oneShot is null))
            {
                mOneShotUntil = Math.Max(mOneShotUntil, Engine.sTime + oneShot.length);
            }
        }

        internal override void Refresh()
        {
            if (!isActiveAndEnabled)
            {
                Stop();
            }
        }

        internal override void OnCloned() { Stop(); }
    }

    public class AudioListener : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get { return Engine.sCameras.Find(c => c.isActiveAndEnabled && c.CompareTag("MainCamera")); }
        }

        /// <summary>
        /// Returns the point unchanged. Unity maps a world position to viewport coordinates, 0 to 1
        /// across the view, with z as the distance from the camera.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position) { return position; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isStopped { get { return !isPlaying && !isPaused; } }

        public void Play(bool withChildren = true)
        {
            isPlaying = true;
            isPaused = false;
        }

        public void Stop(bool withChildren = true)
        {
            isPlaying = false;
            isPaused = false;
        }

        public void Pause(bool withChildren = true)
        {
            if (isPlaying)
            {
                isPlaying = false;
                isPaused = true;
            }
        }

        /// <summary>
        /// The body is empty here. In Unity, Clear removes all particles already emitted, and in
        /// child systems too when withChildren is true.
        /// </summary>
        public void Clear(bool withChildren = true)
        {
        }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }
}
