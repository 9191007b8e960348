// Stand-in for the Unity engine's value types, components and static services (UnityEngine):
// transforms without rendering, a Rigidbody without physics, PlayerPrefs kept in an optional file,
// input and reachability set by the host, blank assets from Resources, and WWW over plain HTTP.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public Color(float r, float g, float b) : this(r, g, b, 1) { }

        public static Color white { get { return new Color(1, 1, 1); } }

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Parents only add their positions here; Unity also applies each parent's rotation and
            // scale, which this stub ignores.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                SetParentLocal(value);
                position = world;
            }
        }

        internal void SetParentLocal(Transform value)
        {
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null)
                value.children.Add(this);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Adds the angles to eulerAngles; Unity composes the rotation in local space, which
        /// differs once more than one axis is turned.
        /// </summary>
        public void Rotate(Vector3 eulers) { eulerAngles = eulerAngles + eulers; }

        public Vector3 forward
        {
            get
            {
                // Roll (z) is ignored here, and right below ignores pitch as well, while Unity's
                // directions follow the full rotation.
                double yaw = eulerAngles.y * Math.PI / 180, pitch = eulerAngles.x * Math.PI / 180;
                return new Vector3((float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)-Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
            }
        }

        public Vector3 right
        {
            get
            {
                double yaw = eulerAngles.y * Math.PI / 180;
                return new Vector3((float)Math.Cos(yaw), 0, (float)-Math.Sin(yaw));
            }
        }
    }

    /// <summary>Every object's transform here, so that UI code finds its rect values.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class Font : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public enum RigidbodyConstraints { None }

    public class Rigidbody : Component
    {
        /// <summary>
        /// drag and constraints are only stored: unlike Unity, no gravity, drag or collision ever
        /// changes velocity, and position never moves from it.
        /// </summary>
        public Vector3 velocity;
        public bool isKinematic;
        public float drag;
        public RigidbodyConstraints constraints;

        /// <summary>A mass of 1 for one frame: adds force x 0.02 to the velocity.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
                velocity = velocity + force * Engine.FrameTime;
        }
    }

    public class Animator : Behaviour
    {
        internal SortedDictionary<string, int> parameters = new SortedDictionary<string, int>();

        public void SetInteger(string name, int value) { parameters[name] = value; }

        public string State { get { return string.Join(",", parameters.Where(p => p.Value != 0).Select(p => p.Key + "=" + p.Value)); } }

        internal override Component Copy()
        {
            Animator a = (Animator)base.Copy();
            a.parameters = new SortedDictionary<string, int>(parameters);
            return a;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    /// <summary>The component that the engine calls Halo; scripts reach it by name.</summary>
    public class Halo : Behaviour { }

    public class Camera : Behaviour
    {
        public static Camera main { get { return Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }
    }

    public static class RenderSettings
    {
        public static float fogStartDistance, fogEndDistance, haloStrength;
    }

    public static class Time
    {
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float time { get { return (float)Engine.now; } }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }

        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

        /// <summary>
        /// The result never reaches max, unlike Unity's float Range, which can return max itself.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum KeyCode { Escape = 27, Space = 32, RightArrow = 275, LeftArrow = 276 }

    public static class Input
    {
        static List<Touch> touchList = new List<Touch>();
        static List<KeyCode> keys = new List<KeyCode>();

        public static int touchCount { get { return touchList.Count; } }

        public static Touch GetTouch(int index) { return touchList[index]; }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        public static bool GetKeyDown(string name) { return Enum.TryParse(name, true, out KeyCode key) && keys.Contains(key); }

        /// <summary>Host: a touch that begins at screen x in the next frame.</summary>
        public static void Tap(float x) { touchList.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(x, Screen.height / 2) }); }

        /// <summary>Host: a key pressed in the next frame.</summary>
        public static void Press(KeyCode key) { keys.Add(key); }

        internal static void Clear()
        {
            touchList.Clear();
            keys.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size; Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            Debug.Log("[app] quit");
            // Only logs and sets the flag, and the call returns normally; Unity's Quit closes the
            // player.
            Engine.quit = true;
        }

        /// <summary>
        /// Only prints; Unity opens the address in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[app] open " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Resources
    {
        /// <summary>No art ships: a blank asset of the asked type, named after its path.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Never null: Unity gives null when no asset exists at the path.
            Object asset = (Object)Activator.CreateInstance(systemTypeInstance);
            asset.name = path;
            return asset;
        }
    }

    /// <summary>Typed values by key; with a file (the host's), loaded at start and rewritten on change.</summary>
    public static class PlayerPrefs
    {
        static SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
        static string file;

        public static void Load(string path)
        {
            file = path;
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path).Where(l => l.Length > 2 && l.Contains('=')))
            {
                string key = line.Substring(2, line.IndexOf('=') - 2), value = line.Substring(line.IndexOf('=') + 1);
                if (line[0] == 'i')
                    values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else if (line[0] == 'f')
                    values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                else
                    values[key] = value.Replace("\\n", "\n");
            }
        }

        /// <summary>The values as key=value lines, sorted by key.</summary>
        public static IEnumerable<string> Lines() { return values.Select(p => p.Key + "=" + Format(p.Value)); }

        static string Format(object value) { return Convert.ToString(value, CultureInfo.InvariantCulture).Replace("\n", "\\n"); }

        static void Set(string key, object value)
        {
            values[key] = value;
            if (file != null)
                File.WriteAllLines(file, values.Select(p => (p.Value is int ? "i " : p.Value is float ? "f " : "s ") + p.Key + "=" + Format(p.Value)));
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetFloat(string key, float value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }

        public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0; }

        public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
    }

    /// <summary>The HTTP GET is made at once, with a short timeout; a coroutine that yields it resumes next frame.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
        public string text = "";
        public string error;

        public WWW(string url)
        {
            try
            {
                // Blocks the calling thread until the reply or the three-second timeout, while
                // Unity's WWW downloads in the background.
                HttpResponseMessage response = client.GetAsync(url).Result;
                text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public static class Social
    {
        /// <summary>
        /// Null until the host sets it, so localUser and ReportScore throw until then; Unity falls
        /// back to a default local platform.
        /// </summary>
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}
