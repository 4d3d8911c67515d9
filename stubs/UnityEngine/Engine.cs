// Plain stand-in for the Unity engine: saved prefs, Resources, time, input, camera, and the
// renderers, audio, particles and animator the scripts switch; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in this dictionary for the run, and Save does nothing; Unity keeps them
        /// on disk between runs.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();
        public static void Save() { }
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.assets.TryGetValue(path, out var a) ? a : null;
        public static T Load<T>(string path) where T : Object => As<T>(Load(path));
        public static T[] LoadAll<T>(string path) where T : Object =>
            Host.assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => As<T>(a.Value)).Where(a => a != null).ToArray();
        static T As<T>(Object o) where T : Object =>
            o is T t ? t : o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T)) ? g.GetComponent(typeof(T)) as T : null;
    }

    public static class Application
    {
        public static string productName => Host.ProductName;
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log.Add(message?.ToString());
        public static void LogWarning(object message) => Host.Log.Add("Warning: " + message);
        public static void LogError(object message) => Host.Log.Add("Error: " + message);
        public static void LogException(Exception e) => Host.Report(e);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        /// <summary>
        /// Fixed at 0.02 and read-only here; Unity lets it be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
        internal static void Reset() { time = 0; timeSinceLevelLoad = 0; frameCount = 0; deltaTime = 0.02f; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 800 by 600; Unity reports the real window size.
        /// </summary>
        public static int width => 800;
        public static int height => 600;
    }

    public enum KeyCode { None, Space, Return, Escape, Tab, Backspace, Mouse0, Mouse1 }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly List<(int button, bool down, Vector3 pos)> pending = new List<(int, bool, Vector3)>();
        internal static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
        static readonly HashSet<int> down = new HashSet<int>(), up = new HashSet<int>(), held = new HashSet<int>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// An axis never set gives 0, and set values come back unsmoothed; Unity throws for an axis
        /// not set up in the input manager and smooths keyboard axes.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static bool GetMouseButtonDown(int button) => down.Contains(button);
        public static bool GetMouseButtonUp(int button) => up.Contains(button);
        public static bool GetMouseButton(int button) => held.Contains(button);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void BeginFrame()
        {
            foreach (var (button, isDown, pos) in pending)
            {
                mousePosition = pos;
                if (isDown) { down.Add(button); held.Add(button); } else { up.Add(button); held.Remove(button); }
            }
            pending.Clear();
            foreach (var k in pendingKeys) keysDown.Add(k);
            pendingKeys.Clear();
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); keysDown.Clear(); }
        internal static void Reset() { EndFrame(); held.Clear(); pending.Clear(); pendingKeys.Clear(); axes.Clear(); mousePosition = Vector3.zero; }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        float Focal => Screen.height / 2f / (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
        public Ray ScreenPointToRay(Vector3 pos) =>
            new Ray(transform.position, transform.rotation * new Vector3(pos.x - Screen.width / 2f, pos.y - Screen.height / 2f, Focal));
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            if (Mathf.Abs(local.z) < 1e-6f) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            return new Vector3(Screen.width / 2f + local.x * Focal / local.z, Screen.height / 2f + local.y * Focal / local.z, local.z);
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// Any name gives a shader, made on first request; Unity returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; foreach (var c in source.colors) colors[c.Key] = c.Value; }
        public void SetColor(string property, Color value) { if (property == "_Color") color = value; else colors[property] = value; }
        public Color GetColor(string property) => property == "_Color" ? color : colors.TryGetValue(property, out var c) ? c : Color.black;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] bool instanced;
        public Material material
        {
            get
            {
                if (!instanced) { sharedMaterial = sharedMaterial == null ? new Material(Shader.Find("Standard")) : new Material(sharedMaterial); instanced = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; instanced = true; }
        }
        /// <summary>
        /// Always false here; Unity reports true while any camera sees the renderer.
        /// </summary>
        public bool isVisible => false;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class TextMesh : Component { public string text = ""; }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true, interactable = true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized] public AudioClip lastPlayed;
        /// <summary>
        /// Stays true until Stop, since no clip ever ends here; in Unity it turns false when the
        /// clip finishes.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; lastPlayed = clip; }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c) => lastPlayed = c;
        public void PlayOneShot(AudioClip c, float volumeScale) => lastPlayed = c;
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float value) { constant = value; }
            public static implicit operator MinMaxCurve(float value) => new MinMaxCurve(value);
        }
        public struct MainModule
        {
            internal ParticleSystem system;
            public MinMaxCurve startSize { get => system.startSize; set => system.startSize = value; }
        }
        internal MinMaxCurve startSize = 1f;
        [NonSerialized] public int particleCount;
        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule { system = this };
        /// <summary>
        /// Play only sets the flag and emits nothing, so particleCount changes only when it is
        /// assigned or cleared; in Unity it is read-only and counts live particles.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() => particleCount = 0;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    // A state played stays current for a fixed clip time, then the animator is back in "".
    public class Animator : Behaviour
    {
        public const float ClipTime = 1f;
        public float speed = 1f;
        [NonSerialized] string state = "";
        [NonSerialized] float playedAt;
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        /// <summary>
        /// The layer is ignored; Unity keeps a state per layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; playedAt = Time.time - normalizedTime * ClipTime; }
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { state = Time.time - playedAt < ClipTime ? state : "" };
    }

    public static class RenderSettings
    {
        public static float ambientIntensity { get; set; } = 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => Host.SceneName;
        public int buildIndex => Host.SceneIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.RequestLoad(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
        public static Scene GetActiveScene() => new Scene();
    }
}
