// Stand-in for the engine's animation, audio, rendering, input, PlayerPrefs, Resources and scene loading
// (UnityEngine, UnityEngine.SceneManagement). No clip plays and nothing is drawn. Not the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimationClip this[string clipName]
        {
            get => overrides.TryGetValue(clipName, out var c) ? c : null;
            set => overrides[clipName] = value;
        }
    }

    public class AnimationClip : Object { public float length = 1; }

    public struct AnimatorStateInfo
    {
        public int shortNameHash;
        public bool IsName(string name) => Animator.StringToHash(name) == shortNameHash;
    }

    public struct AnimatorClipInfo { public AnimationClip clip; public float weight; }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        public float speed = 1;
        /// <summary>The state the animator is in: Play sets it, and so may the host.</summary>
        public string currentState = "";
        /// <summary>The clip the animator is playing, which the host sets in place of a running clip.</summary>
        public AnimationClip currentClip;

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return (int)h;
            }
        }

        /// <summary>
        /// Setters create any parameter name on demand and getters return false or 0 for unknown
        /// names, all silently. Unity accepts only parameters defined in the controller and logs a
        /// warning for names it does not know.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        /// <summary>
        /// A trigger stays set until ResetTrigger is called; in Unity a transition that uses the
        /// trigger also consumes it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        /// <summary>Host side: whether the game set a trigger that has not been reset.</summary>
        public bool GetTrigger(string name) => triggers.Contains(name);

        public void Play(string stateName) => currentState = stateName;
        /// <summary>
        /// The layer argument is ignored, so every layer reports the one current state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { shortNameHash = StringToHash(currentState) };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) =>
            currentClip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = currentClip, weight = 1 } };
    }

    public class AudioClip : Object
    {
        public float length = 1;
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool playOnAwake = true, loop;
        [NonSerialized] double startedAt = -1;
        /// <summary>
        /// Length is measured in real time against clip.length and ignores pitch; Unity's playback
        /// length changes with pitch.
        /// </summary>
        public bool isPlaying => startedAt >= 0 && clip != null && (loop || World.realTime < startedAt + clip.length);
        public void Play() => startedAt = World.realTime;
        public void Stop() => startedAt = -1;
        /// <summary>
        /// Empty body: nothing plays and isPlaying is unaffected, whereas Unity plays the clip once
        /// on this source.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
    }

    public class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxGradient
        {
            public Color colorMin, colorMax, color;
            public MinMaxGradient(Color c) { color = colorMin = colorMax = c; }
            public MinMaxGradient(Color min, Color max) { color = min; colorMin = min; colorMax = max; }
        }

        /// <summary>A handle on the system: what is written to it is written to the system.</summary>
        public struct MainModule
        {
            internal ParticleSystem ps;
            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
            public float simulationSpeed { get => ps.simulationSpeed; set => ps.simulationSpeed = value; }
            public float startLifetimeMultiplier { get => ps.startLifetime; set => ps.startLifetime = value; }
        }

        public MinMaxGradient startColor = new MinMaxGradient(Color.white);
        public float simulationSpeed = 1, startLifetime = 1;
        [NonSerialized] bool playing;
        public MainModule main => new MainModule { ps = this };
        public bool isPlaying => playing;
        /// <summary>
        /// Only sets a flag; no particles are emitted or simulated, unlike Unity.
        /// </summary>
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class Sprite : Object
    {
        public static Sprite Create(string name) => new Sprite { name = name };
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

        /// <summary>Straight lines between the keys, held flat outside them.</summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    var a = keys[i - 1]; var b = keys[i];
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }

    public enum KeyCode { None, Space, Return, Escape, A, B, D, E, K, Q, S, W, LeftArrow, RightArrow, UpArrow, DownArrow, Mouse0 }

    /// <summary>Keys, mouse buttons, named buttons and axes as the host sets them; a press is "down" for one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static readonly HashSet<int> mouseDown = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetButtonDown(string name) => buttonsDown.Contains(name);
        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);
        public static float GetAxisRaw(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        /// <summary>
        /// Returns the raw value unchanged; Unity's GetAxis smooths the input over time according
        /// to the axis settings.
        /// </summary>
        public static float GetAxis(string name) => GetAxisRaw(name);

        public static void PressKey(KeyCode key) { held.Add(key); down.Add(key); }
        public static void ReleaseKey(KeyCode key) => held.Remove(key);
        public static void PressButton(string name) => buttonsDown.Add(name);
        public static void PressMouseButton(int button) => mouseDown.Add(button);
        public static void SetAxis(string name, float value) => axes[name] = value;

        internal static void EndFrame() { down.Clear(); buttonsDown.Clear(); mouseDown.Clear(); }
        internal static void Clear() { EndFrame(); held.Clear(); axes.Clear(); }
    }

    /// <summary>Kept in memory, written to a file by Save() and read back from it when the next run starts.
    /// The file is the setting PLAYERPREFS_FILE, by default playerprefs.txt beside the program.</summary>
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Uri.UnescapeDataString(p[0]), v = Uri.UnescapeDataString(p[2]);
                        values[key] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static void Save()
        {
            var lines = Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" +
                Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(path, lines);
        }

        /// <summary>Host side: forgets what is in memory, so the next read comes from the file, as in a new run.</summary>
        public static void ClearMemory() => values = null;
    }

    public class TextAsset : Object
    {
        public string text;
        public override string ToString() => text;
    }

    /// <summary>Text files from the game's Resources folder beside the program, and the prefabs that the host registers.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void Register(string path, Object asset) => registered[path] = asset;
        internal static void Clear() => registered.Clear();

        public static Object Load(string path)
        {
            if (registered.TryGetValue(path, out var o)) return o;
            string dir = Path.GetDirectoryName(Path.Combine(folder, path)), file = Path.GetFileName(path);
            var found = Directory.Exists(dir) ? Directory.GetFiles(dir, file + ".*").FirstOrDefault() : null;
            return found == null ? null : new TextAsset { name = file, text = File.ReadAllText(found) };
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; public int buildIndex; }

    /// <summary>Scenes are what the host registers: a name, a build index and the code that builds its objects.
    /// A load takes effect at the end of the frame.</summary>
    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active;

        public static void Register(string name, Action build) => scenes.Add((name, build));
        internal static void Clear() { scenes.Clear(); active = default; }

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string name)
        {
            if (scenes.All(s => s.name != name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            World.pendingScene = name;
        }
        public static void LoadScene(int buildIndex)
        {
            if (buildIndex < 0 || buildIndex >= scenes.Count) { Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded"); return; }
            World.pendingScene = scenes[buildIndex].name;
        }

        /// <summary>Destroys the current scene's objects and builds the named one at once.</summary>
        public static void Build(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            World.ClearScene();
            active = new Scene { name = name, buildIndex = index };
            Host.Build(scenes[index].build);
        }
    }
}
