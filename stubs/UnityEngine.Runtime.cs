// Stand-in for the Unity engine's runtime services (UnityEngine, UnityEngine.SceneManagement):
// time, input, application, screen, PlayerPrefs kept in a file, logging,
// resources and textures (PNG through StbImageSharp), sprites and renderers, the orthographic
// camera, box-collider raycasts, audio without a device, the animator, and scene loading
// through the builders that the host registers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 1f / 60f;
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Log.Add(message?.ToString()); }
        public static void LogError(object message) { Log("error: " + message); }
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly Touch?[] fingers = new Touch?[2];
        static bool mouseHeld, mouseDown, mouseUp;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }

        /// <summary>The host's side: finger 0 or 1 goes down, moves or lifts at a screen point; finger 0 is mirrored as mouse button 0.</summary>
        public static void SetTouch(int finger, TouchPhase phase, Vector2 pos)
        {
            fingers[finger] = new Touch { position = pos, phase = phase };
            if (finger != 0) return;
            mousePosition = pos;
            if (phase == TouchPhase.Began) { mouseHeld = true; mouseDown = true; }
            if (phase == TouchPhase.Ended) { mouseHeld = false; mouseUp = true; }
        }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame()
        {
            mouseDown = mouseUp = false;
            keysDown.Clear();
            for (int i = 0; i < fingers.Length; i++)
            {
                if (fingers[i] == null) continue;
                Touch t = fingers[i].Value;
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) fingers[i] = null;
                else { t.phase = TouchPhase.Stationary; fingers[i] = t; }
            }
        }
        internal static void Reset() { fingers[0] = fingers[1] = null; mouseHeld = mouseDown = mouseUp = false; keysDown.Clear(); }

        public static int touchCount => fingers.Count(f => f != null);
        public static Touch GetTouch(int index) => fingers.Where(f => f != null).Select(f => f.Value).ElementAt(index);
        /// <summary>
        /// Only button 0, fed by finger 0 through SetTouch, is tracked here, so buttons 1 and 2
        /// always read false, unlike Unity, which reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int b) => b == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int b) => b == 0 && mouseDown;
        public static bool GetMouseButtonUp(int b) => b == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public enum RuntimePlatform { OSXPlayer, WindowsEditor, IPhonePlayer, Android }
    public enum SystemLanguage { English, French, German, Japanese, Korean, Russian, Spanish }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
        public static void Quit() { EngineHost.QuitRequested = true; PlayerPrefs.Save(); }
        /// <summary>
        /// The URL is only logged in this stub, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("open url: " + url); }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 320f;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> store;
        static string path;

        /// <summary>The host's side: the file that holds the keys (read now, written by Save).</summary>
        public static void UseFile(string file)
        {
            path = file;
            store = new Dictionary<string, string>();
            if (file != null && File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) store[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
                }
        }
        static Dictionary<string, string> Store => store ??= new Dictionary<string, string>();
        public static IEnumerable<KeyValuePair<string, string>> All => Store.OrderBy(p => p.Key, StringComparer.Ordinal);

        public static bool HasKey(string key) => Store.ContainsKey(key);
        public static void DeleteKey(string key) { Store.Remove(key); }
        public static void SetInt(string key, int value) { Store[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static int GetInt(string key, int defaultValue = 0) =>
            Store.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static void SetString(string key, string value) { Store[key] = value ?? ""; }
        public static string GetString(string key, string defaultValue = "") => Store.TryGetValue(key, out string v) ? v : defaultValue;
        public static void Save()
        {
            if (path == null) return;
            File.WriteAllLines(path, Store.Select(p => p.Key + "\t" + p.Value.Replace("\n", "\\n")));
        }
    }

    public class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object
        {
            if (cache.TryGetValue(path, out Object o)) return o as T;
            // Any type other than Texture2D gives null here unless it is already cached, while
            // Unity's Resources.Load loads every asset type.
            if (typeof(T) != typeof(Texture2D)) return null;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            using FileStream s = File.OpenRead(file);
            var img = StbImageSharp.ImageResult.FromStream(s, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            var tex = new Texture2D(img.Width, img.Height) { name = path };
            for (int y = 0; y < img.Height; y++)
                for (int x = 0; x < img.Width; x++)
                {
                    int i = ((img.Height - 1 - y) * img.Width + x) * 4;   // PNG rows run top-down, texture rows bottom-up
                    tex.pixels[y * img.Width + x] = new Color32(img.Data[i], img.Data[i + 1], img.Data[i + 2], img.Data[i + 3]);
                }
            cache[path] = tex;
            return tex as T;
        }
    }

    public enum TextureWrapMode { Repeat, Clamp }
    public enum FilterMode { Point, Bilinear }
    public enum SpritePackingMode { Tight, Rectangle }

    public class Texture2D : Object
    {
        public readonly int width, height;
        internal readonly Color[] pixels;
        public TextureWrapMode wrapMode;
        public FilterMode filterMode = FilterMode.Bilinear;
        public Texture2D(int width, int height)
        {
            this.width = width; this.height = height;
            pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(1, 1, 1, 1);
        }
        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped here, whatever wrapMode holds, while
            // Unity repeats them when the texture's wrap mode is Repeat.
            x = Math.Clamp(x, 0, width - 1); y = Math.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }
        public void SetPixel(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            pixels[y * width + x] = (Color)(Color32)c;   // RGBA32: clamped to 0..1 in steps of 1/255
        }
        /// <summary>
        /// Does nothing in this stub, since pixels are read straight from the array, while Unity's
        /// Apply uploads SetPixel changes to the GPU; without that call, Unity does not draw them.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public float pixelsPerUnit { get; private set; } = 100f;
        public bool packed => false;
        public SpritePackingMode packingMode => SpritePackingMode.Rectangle;
        public Sprite() { }
        /// <summary>A named blank sprite, standing for art the scene file would hold.</summary>
        public Sprite(string name) { this.name = name; }
        /// <summary>
        /// The pivot argument is ignored here, while Unity stores it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture?.name + "[" + rect.x + "," + rect.y + "]" };
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Matrix4x4 worldToLocalMatrix => transform.worldToLocalMatrix;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = float.PositiveInfinity;
            // Only enabled BoxColliders are hit here, tested as axis-aligned boxes sized by
            // lossyScale with rotation ignored, while Unity tests every collider type and takes
            // rotation into account.
            foreach (GameObject g in EngineHost.AllObjects.Where(o => o.activeInHierarchy).ToList())
                foreach (BoxCollider b in g.components.OfType<BoxCollider>())
                {
                    if (!b.enabled) continue;
                    Vector3 s = b.transform.lossyScale, c = b.transform.TransformPoint(b.center);
                    Vector3 half = new Vector3(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y), Math.Abs(b.size.z * s.z)) / 2;
                    if (!Slab(ray, c - half, c + half, out float d) || d > maxDistance || d >= best) continue;
                    best = d;
                    hit = new RaycastHit { collider = b };
                }
            return hit.collider != null;
        }
        static bool Slab(Ray r, Vector3 min, Vector3 max, out float t)
        {
            float t0 = 0, t1 = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = r.origin[i], d = r.direction[i];
                if (Math.Abs(d) < 1e-7f) { if (o < min[i] || o > max[i]) { t = 0; return false; } continue; }
                float a = (min[i] - o) / d, b = (max[i] - o) / d;
                if (a > b) (a, b) = (b, a);
                t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
                if (t0 > t1) { t = 0; return false; }
            }
            t = t0;
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main => EngineHost.AllObjects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        float Unit => 2f * orthographicSize / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / Unit + Screen.width / 2f, (w.y - c.y) / Unit + Screen.height / 2f, w.z - c.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
        public Ray ViewportPointToRay(Vector3 p) => ScreenPointToRay(ViewportToScreenPoint(p));
    }

    public class AudioClip : Object
    {
        /// <summary>A named clip, standing for the sound file the scene would hold (there is no sound device).</summary>
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>The effects played since the host last read them.</summary>
        public static readonly List<string> EffectsPlayed = new List<string>();
        /// <summary>
        /// isPlaying stays true once set in this stub, while Unity clears it when a non-looping
        /// clip ends or the source is stopped.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip c) { if (c != null && volume > 0) EffectsPlayed.Add(c.name); }
    }

    public class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene("");
        public static Scene GetActiveScene() => active;
        // the engine loads a scene at the end of the frame that asked for it
        public static void LoadScene(string sceneName) { EngineHost.pendingScene = sceneName; }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { sceneName = sceneName };
            EngineHost.pendingOp = op;
            return op;
        }
    }
}
