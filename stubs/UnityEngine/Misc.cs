// Stand-in for the Unity engine: time, input, screen, cursor, application, logging, player
// preferences, audio, camera, particles, renderers, assets, 2D colliders and inspector attributes,
// written from what the game's code calls. Nothing is rendered or played. Not Unity's source.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed 1/60 s.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0, Mouse1, Mouse2
    }

    /// <summary>
    /// Fed by the player for each frame.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly bool[] mouseDown = new bool[3];

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseDown[button];
    }

    public static class Screen
    {
        /// <summary>
        /// Always reports 1920 by 1080, where Unity gives the size of the actual window.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static bool fullScreen { get; set; } = true;
    }

    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        /// <summary>
        /// Does nothing here; Unity changes the cursor's image.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at true here, whereas in Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>
        /// Only sets Engine.quitRequested and returns; Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { Engine.quitRequested = true; }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error, where Unity writes to its console and log file.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>
    /// Kept in memory; Save writes them to a file that the next start reads back. The file is
    /// PLAYERPREFS_FILE when set, else PlayerPrefs.txt in the user's local data folder.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        internal static string FilePath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                if (!string.IsNullOrEmpty(env)) return env;
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "rover-player", "PlayerPrefs.txt");
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                }
                return values;
            }
        }

        /// <summary>
        /// Forgets the values in memory, so the next read loads the file again.
        /// </summary>
        internal static void Reload() { values = null; }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = value.ToString("R", CultureInfo.InvariantCulture);

        /// <summary>
        /// Nothing reaches the file until this is called, whereas Unity also writes the preferences
        /// itself when the application quits.
        /// </summary>
        public static void Save()
        {
            string dir = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioClip : Object { }

    /// <summary>
    /// Keeps its playing state; no sound is made.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake;
        bool playing;
        bool paused;

        public bool isPlaying => playing && !paused;
        void OnEnable() { if (playOnAwake) Play(); }
        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() { paused = false; }
    }

    public class Texture : Object
    {
        public int width = 1;
        public int height = 1;
    }

    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        /// <summary>
        /// Each sprite reports a 100 by 100 rect unless the field is set; in Unity the rect comes
        /// from the sprite's region of its texture.
        /// </summary>
        public Rect rect = new Rect(0, 0, 100, 100);
    }

    public class Font : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out Vector2 v) ? v : Vector2.zero;
        public void SetColor(string property, Color color) => colors[property] = color;
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.black;
    }

    public static class Resources
    {
        /// <summary>
        /// Each call makes a new, empty asset of the given type, named after path, so two calls
        /// never give the same object. Unity hands back its built-in asset instead.
        /// </summary>
        public static Object GetBuiltinResource(Type type, string path)
        {
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = path;
            return asset;
        }
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>
        /// Orthographic: the screen spans the camera's view around its position.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Every camera is handled as orthographic and unrotated here, whatever its settings,
            // whereas Unity also applies perspective and the camera's rotation. For example, with
            // size 5 at the origin, halfW is 5 * 1920 / 1080 = 8.89, so screen point (1920, 1080)
            // maps to (8.89, 5).
            float halfH = orthographicSize;
            float halfW = halfH * pixelWidth / pixelHeight;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth * 2 - 1) * halfW, c.y + (p.y / pixelHeight * 2 - 1) * halfH, c.z + p.z);
        }
    }

    /// <summary>
    /// Keeps its settings; particleCount stays up while emitting and falls to 0 one particle
    /// lifetime after emission stops.
    /// </summary>
    public class ParticleSystem : Behaviour
    {
        float rate = 10f;
        float speed = 1f;
        float sinceStopped;
        public float startLifetime = 1f;

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float value) { constant = value; }
            public static implicit operator MinMaxCurve(float value) => new MinMaxCurve(value);
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rateOverTime
            {
                get { return system.rate; }
                set { system.rate = value.constant; system.sinceStopped = 0; }
            }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public float simulationSpeed { get { return system.speed; } set { system.speed = value; } }
        }

        public EmissionModule emission => new EmissionModule { system = this };
        public MainModule main => new MainModule { system = this };

        public int particleCount
        {
            get
            {
                if (rate > 0) return Math.Max(1, (int)(rate * startLifetime));
                return sinceStopped < startLifetime ? Math.Max(1, (int)((startLifetime - sinceStopped) * 10)) : 0;
            }
        }

        void Update()
        {
            if (rate <= 0) sinceStopped += Time.deltaTime * speed;
        }
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// The object's world rect (or its position, scaled, when it has no rect).
        /// </summary>
        internal Rect WorldBox
        {
            get
            {
                if (transform is RectTransform rt)
                {
                    Vector3[] c = new Vector3[4];
                    rt.GetWorldCorners(c);
                    float minX = Math.Min(Math.Min(c[0].x, c[1].x), Math.Min(c[2].x, c[3].x));
                    float maxX = Math.Max(Math.Max(c[0].x, c[1].x), Math.Max(c[2].x, c[3].x));
                    float minY = Math.Min(Math.Min(c[0].y, c[1].y), Math.Min(c[2].y, c[3].y));
                    float maxY = Math.Max(Math.Max(c[0].y, c[1].y), Math.Max(c[2].y, c[3].y));
                    return new Rect(minX, minY, maxX - minX, maxY - minY);
                }
                // Only the transform sets the box here; the collider's own size and offset are not
                // used. Unity's BoxCollider2D instead uses a box of its size, placed around its
                // offset.
                Vector3 s = transform.lossyScale;
                Vector3 p = transform.position;
                return new Rect(p.x - s.x / 2, p.y - s.y / 2, s.x, s.y);
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            // A disabled collider is out of the physics world and overlaps nothing.
            if (!isActiveAndEnabled) return false;
            Rect r = WorldBox;
            return point.x >= r.xMin && point.x <= r.xMax && point.y >= r.yMin && point.y <= r.yMax;
        }

        public Vector2 ClosestPoint(Vector2 position)
        {
            Rect r = WorldBox;
            return new Vector2(Mathf.Clamp(position.x, r.xMin, r.xMax), Mathf.Clamp(position.y, r.yMin, r.yMax));
        }
    }

    public class BoxCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Vector2 point;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Every enabled collider of the scene that the ray from origin crosses within distance,
        /// nearest first.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            foreach (GameObject go in Engine.HierarchyOrder())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                {
                    if (!c.enabled) continue;
                    if (Enter(c.WorldBox, origin, d, out float t) && t <= distance)
                        hits.Add(new RaycastHit2D { collider = c, distance = t, point = origin + d * t });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static bool Enter(Rect r, Vector2 o, Vector2 d, out float enter)
        {
            float tMin = 0, tMax = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float min = i == 0 ? r.xMin : r.yMin, max = i == 0 ? r.xMax : r.yMax;
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min || o[i] > max) { enter = 0; return false; }
                    continue;
                }
                float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            enter = tMin;
            return tMin <= tMax;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Screen space is world space (an overlay canvas), so the camera is not used.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) =>
            rect.rect.Contains((Vector2)rect.InverseTransformPoint(screenPoint));

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            RectangleContainsScreenPoint(rect, screenPoint);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The current scene is replaced at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}
