// Stand-in for the game engine's (Unity's) assets and components: Resources (text assets read from
// <dataPath>/Resources; prefabs and art registered by the Player, missing art as blank
// placeholders), Sprite, TextAsset, Shader, Material, audio, particles, Camera, Canvas,
// RectTransformUtility, JsonUtility, WWWForm, yield instructions, and the Android Java bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public TextAsset(byte[] bytes) { this.bytes = bytes; }
    }

    public class Sprite : Object { }

    public class Shader : Object { }

    public class AudioClip : Object { }

    public class AssetBundle : Object { }

    /// <summary>
    /// Its properties matter only to the renderer, which is not rebuilt: setting them records
    /// nothing.
    /// </summary>
    public class Material : Object
    {
        public Material(Shader shader) { name = shader == null ? "Default" : shader.name; }

        public void SetInt(string property, int value) { }

        public void SetFloat(string property, float value) { }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

        /// <summary>
        /// Makes a prefab or an art asset loadable at path, as if it were under a Resources folder.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            registry[path] = asset;
            if (asset is GameObject go) PlayerLoop.roots.Remove(go);
        }

        public static Object Load(string path) { return Load<Object>(path); }

        public static T Load<T>(string path) where T : Object
        {
            if (registry.TryGetValue(path, out var found) && found is T t) return t;
            if (typeof(T) == typeof(Object) || typeof(T) == typeof(TextAsset))
            {
                foreach (var ext in new[] { ".txt", ".bytes" })
                {
                    string file = Path.Combine(Application.dataPath, "Resources", path + ext);
                    if (File.Exists(file)) return (T)(Object)new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
            }
            // Unity returns null for a path that holds no asset. Here a Sprite, AudioClip or
            // Shader with no registered entry comes back as an empty object, named after the last
            // part of the path. That object is stored in the registry, so later loads of the same
            // path return it.
            if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip) || typeof(T) == typeof(Shader))
            {
                var placeholder = (T)Activator.CreateInstance(typeof(T));
                placeholder.name = Path.GetFileName(path);
                registry[path] = placeholder;
                return placeholder;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return registry.Where(p => p.Key.StartsWith(path + "/")).Select(p => p.Value).OfType<T>().ToArray();
        }
    }

    /// <summary>
    /// Plays nothing: a played clip is printed once at the end of the frame with its volume.
    /// </summary>
    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> played = new List<AudioSource>();
        float playEnd = -1;

        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        static AudioSource()
        {
            PlayerLoop.lateFrame += () =>
            {
                foreach (var s in played) Debug.Log("sound " + (s.clip == null ? "none" : s.clip.name) + " volume " + s.volume);
                played.Clear();
            };
        }

        public bool isPlaying { get { return loop ? playEnd >= 0 : Time.time < playEnd; } }

        public void Play()
        {
            // A clip counts as playing for half a second of Time.time whatever its length, or,
            // with loop set, until Stop; Unity ties isPlaying to the clip's real length and
            // playback.
            playEnd = Time.time + 0.5f;
            if (!played.Contains(this)) played.Add(this);
        }

        public void Stop() { playEnd = -1; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { Play(true); }

        public void Play(bool withChildren) { isPlaying = true; }

        public void Stop(bool withChildren) { isPlaying = false; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class TrailRenderer : Renderer { }

    /// <summary>
    /// World space equals screen space.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var root in PlayerLoop.roots)
                {
                    if (!root.activeInHierarchy) continue;
                    var cam = root.GetComponentsInChildren<Camera>().FirstOrDefault();
                    if (cam != null) return cam;
                }
                return null;
            }
        }

        public int pixelWidth { get { return Screen.width; } }

        public int pixelHeight { get { return Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public class Canvas : Behaviour
    {
        Camera cam;

        public Camera worldCamera { get { return cam ?? Camera.main; } set { cam = value; } }

        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // cam, pivot, anchors, rotation and scale are ignored, and the result is always true;
            // Unity projects through the camera onto the rectangle's plane and returns false when
            // the point cannot reach that plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json fills public properties as well as public fields and matches names
        /// case-sensitively by default; Unity's JsonUtility fills only serializable fields.
        /// </summary>
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get { return true; } }
    }

    /// <summary>
    /// Reaches the stand-ins of the Java side (stubs/Engine/Android), whose C# full names are the
    /// Java class names.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        protected object target;
        protected Type type;

        protected AndroidJavaObject() { }

        internal AndroidJavaObject(object target)
        {
            this.target = target;
            type = target.GetType();
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, false, args); }

        public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, false, args)); }

        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, true, args); }

        public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, true, args)); }

        public T GetStatic<T>(string fieldName) { return Convert<T>(Member(fieldName).GetValue(null)); }

        public void SetStatic<T>(string fieldName, T value) { Member(fieldName).SetValue(null, value); }

        public void Dispose() { }

        object Invoke(string methodName, bool isStatic, object[] args)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var m = type.GetMethods(flags).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) throw new Exception("AndroidJavaException: java.lang.NoSuchMethodError: " + methodName);
            return m.Invoke(isStatic ? null : target, args);
        }

        FieldInfo Member(string fieldName)
        {
            var f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (f == null) throw new Exception("AndroidJavaException: java.lang.NoSuchFieldError: " + fieldName);
            return f;
        }

        static T Convert<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)(value == null ? null : new AndroidJavaObject(value));
            return (T)System.Convert.ChangeType(value, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType(className);
            if (type == null) throw new Exception("AndroidJavaException: java.lang.ClassNotFoundException: " + className);
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAs : Attribute
    {
        public FormerlySerializedAs(string oldName) { }
    }
}
