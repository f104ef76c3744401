/*
 * Stand-in for the Unity engine's runtime services (UnityEngine, UnityEngine.SceneManagement):
 * time, input, camera, 2D colliders and the zero-direction raycast, animator, audio clips and
 * sources, sprites, logging, application, vibration, PlayerPrefs, Resources, ScriptableObject,
 * scene loading and the attributes the scripts carry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static bool mouseDown;
        internal static KeyCode? keyDown;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 can report a press in this stub, and then only from the internal flag;
        /// Unity also reports presses of buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                var go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>One world unit a pixel: the point is returned unchanged.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool Contains(Vector2 point) { return false; }
        internal virtual bool Overlaps(Collider2D other) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override bool Contains(Vector2 point)
        {
            var p = transform.position;
            // Here the box is axis-aligned, centred on the transform's position and sized as set;
            // Unity's BoxCollider2D also applies its offset and the transform's scale and
            // rotation.
            return Math.Abs(point.x - p.x) <= size.x / 2f && Math.Abs(point.y - p.y) <= size.y / 2f;
        }

        internal override bool Overlaps(Collider2D other)
        {
            var box = other as BoxCollider2D;
            if (box == null) return false;
            var a = transform.position;
            var b = box.transform.position;
            // Only two boxes can overlap here, using the same unscaled, offset-free boxes, and any
            // other collider type gives false; Unity tests every 2D collider shape.
            return Math.Abs(a.x - b.x) < (size.x + box.size.x) / 2f && Math.Abs(a.y - b.y) < (size.y + box.size.y) / 2f;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction: the newest enabled collider that holds the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D { collider = Engine.Colliders().LastOrDefault(c => c.Contains(origin)) };
        }
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;
        internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// Only the last trigger name is kept and no state machine runs, whereas Unity's Animator
        /// uses a trigger to drive transitions in its controller.
        /// </summary>
        public void SetTrigger(string name) { lastTrigger = name; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        float playingUntil = -1f;

        public bool isPlaying { get { return playingUntil > Engine.realTime; } }

        /// <summary>Prints the clip and plays it for its length of real time.</summary>
        public void Play()
        {
            if (clip == null) return;
            Debug.Log("[sound] " + clip.name);
            playingUntil = Engine.realTime + clip.length;
        }

        public void Stop() { playingUntil = -1f; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("[vibrate]"); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Debug.Log("[open] " + url); }
        /// <summary>
        /// Only a flag is set here, for the host loop to read; Unity's Application.Quit closes the
        /// running player.
        /// </summary>
        public static void Quit() { Engine.quitRequested = true; }
    }

    /// <summary>Typed values kept in memory and, when a file is set, written through to it.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        internal static void Open(string path)
        {
            values.Clear();
            file = path;
            if (file == null || !File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                values[Unescape(parts[0])] = parts[1] == "int" ? (object)int.Parse(parts[2], CultureInfo.InvariantCulture) : Unescape(parts[2]);
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

        static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

        static void Set(string key, object value)
        {
            values[key] = value;
            if (file == null) return;
            File.WriteAllLines(file, values.Select(v => Escape(v.Key) + "\t" + (v.Value is int ? "int\t" + v.Value : "string\t" + Escape((string)v.Value))));
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value) { Set(key, value); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return Activator.CreateInstance<T>(); }
    }

    public static class Resources
    {
        /// <summary>A registered asset, else Resources/NAME.json beside the program (see DESIGN.md).</summary>
        public static Object Load(string path)
        {
            var asset = Engine.Asset(path);
            if (asset != null) return asset;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            using (var document = JsonDocument.Parse(File.ReadAllText(file)))
            {
                var script = document.RootElement.GetProperty("script").GetString();
                var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).First(t => t != null);
                var result = (Object)Read(document.RootElement, type);
                result.name = path;
                return result;
            }
        }

        static object Read(JsonElement e, Type type)
        {
            if (type == typeof(string)) return e.GetString();
            if (type == typeof(int)) return e.GetInt32();
            if (type == typeof(float)) return e.GetSingle();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type == typeof(GameObject)) return Engine.Asset(e.GetString()) as GameObject;
            if (type == typeof(Sprite)) return new Sprite(e.GetString());
            if (type == typeof(AudioClip)) return new AudioClip(e.GetString(), 1f);
            if (type.IsArray)
            {
                var items = e.EnumerateArray().Select(i => Read(i, type.GetElementType())).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            var result = Activator.CreateInstance(type);
            foreach (var member in e.EnumerateObject())
            {
                var field = type.GetField(member.Name);
                if (field != null) field.SetValue(result, Read(member.Value, field.FieldType));
            }
            return result;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are discarded here; Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Engine.RequestLoad(Engine.SceneIndex(sceneName)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestLoad(Engine.SceneIndex(sceneName)); }

        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.sceneIndex, name = Engine.SceneName }; }
    }
}
