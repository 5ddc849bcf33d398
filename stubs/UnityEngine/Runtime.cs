// Stand-in for Unity's runtime services (Time, Input, Application, PlayerPrefs, Resources, Debug, Screen,
// SleepTimeout, Gizmos, RenderSettings) and for the components that only keep the state set on them (audio,
// particles, renderers, cloth, wind, canvas group): nothing renders or plays.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static float time;
        public static float unscaledDeltaTime;
        public static float unscaledTime;
        public static int frameCount;
    }

    public enum KeyCode
    {
        None,
        Tab,
        Escape,
        Space,
        Return
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>
        /// Set by the host: the device's tilt.
        /// </summary>
        public static Vector3 acceleration { get; set; }

        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
        public static List<string> OpenedURLs = new List<string>();
        /// <summary>
        /// Always 0 here. Unity gives the index of the level that is loaded.
        /// </summary>
        public static int loadedLevel { get { return 0; } }

        /// <summary>
        /// Set by the host; PlayerPrefs live beside it, in the file persistentDataPath + ".prefs".
        /// </summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
            set
            {
                dataPath = value;
                Directory.CreateDirectory(value);
                PlayerPrefs.Load();
            }
        }

        public static void OpenURL(string url)
        {
            // Records the link and logs it; no browser is opened, as Unity would.
            OpenedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }

        public static void LoadLevel(int index)
        {
            // The index is ignored. Unity loads the level with that index.
            Host.LoadLevel();
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints;

        static string FilePath { get { return Application.persistentDataPath.TrimEnd('/', '\\') + ".prefs"; } }

        internal static void Load()
        {
            ints = new Dictionary<string, int>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] kv = line.Split('=');
                if (kv.Length == 2) ints[kv[0]] = int.Parse(kv[1]);
            }
        }

        public static bool HasKey(string key)
        {
            if (ints == null) Load();
            return ints.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return HasKey(key) && ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            if (ints == null) Load();
            ints[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> kv in ints) lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// Reads a text asset from the Resources folder shipped beside the program; null when there is none.
        /// </summary>
        public static Object Load(string path)
        {
            // The path is used as given, extension and all, and only a TextAsset comes back.
            // Unity's path leaves the extension off and can load any asset type.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path);
            if (!File.Exists(file)) return null;
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log("Log", "" + message); }
        public static void LogWarning(object message) { Host.Log("Warning", "" + message); }
        public static void LogError(object message) { Host.Log("Error", "" + message); }
        public static void LogException(Exception e) { Host.Log("Exception", e.ToString()); }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawIcon(Vector3 center, string name)
        {
        }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity, fogStartDistance, fogEndDistance;
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
        }
    }

    /// <summary>
    /// Keeps what is set on it; PlayedClips records every one-shot.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying;
        public List<AudioClip> PlayedClips = new List<AudioClip>();

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { PlayedClips.Add(c); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying = true;
        public bool isPaused;

        public void Play()
        {
            isPlaying = true;
            isPaused = false;
        }

        public void Pause()
        {
            isPlaying = false;
            isPaused = true;
        }
    }

    public class Renderer : Behaviour
    {
        public Material[] materials = { new Material() };
    }

    public class Cloth : Component
    {
        public Vector3 externalAcceleration;
    }

    public class WindZone : Component
    {
        public float windMain = 1;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is thrown away, so adding this component never adds the required one, as Unity
        /// does.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }
}
