/*
 * Stand-in for Unity's runtime services, headless: Time (game time that EngineLoop advances),
 * Screen, GUI.matrix, Application, PlayerPrefs (held in memory), Debug (writes to standard error
 * and raises Application.logMessageReceived; isDebugBuild is true), Resources (reads the Resources
 * folder beside the program: .csv and .txt as TextAsset, .wav as AudioClip, prefabs as registered),
 * and the audio types, which keep time but make no sound.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float frame)
        {
            deltaTime = frame * timeScale;
            time += deltaTime;
            // Grows by the frame length passed in, not by wall-clock time, unlike Unity's
            // realtimeSinceStartup.
            realtimeSinceStartup += frame;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = time = realtimeSinceStartup = 0f;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1360;
        public static int height { get; private set; } = 768;

        /// <summary>
        /// Takes effect at once and ignores the fullscreen flag; Unity applies a resolution change
        /// when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class GUI
    {
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        /// <summary>
        /// A fixed value here; Unity returns the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Only raises quitting and the program keeps running, whereas Unity's player exits.
        /// </summary>
        public static void Quit()
        {
            if (quitting != null) quitting();
        }

        internal static void Log(string condition, LogType type)
        {
            // The stack trace is always empty here; Unity passes the stack trace of the logging
            // call.
            if (logMessageReceived != null) logMessageReceived(condition, string.Empty, type);
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context object is ignored, as in every overload here that takes one; Unity's editor
        /// uses it to highlight that object.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }

        // Pauses the editor in Unity; there is no editor here.
        public static void Break() { }

        // Draws in the editor's scene view only.
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine("[" + type + "] " + text);
            Application.Log(text, type);
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> prefs_g = new Dictionary<string, string>();

        public static bool HasKey(string key) { return prefs_g.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs_g.Remove(key); }
        public static void DeleteAll() { prefs_g.Clear(); }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue)
        {
            string value;
            return prefs_g.TryGetValue(key, out value) ? value : defaultValue;
        }
        public static void SetString(string key, string value) { prefs_g[key] = value; }
        public static void Save() { }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public float length { get { return frequency > 0 ? samples / (float)frequency : 0f; } }

        // Reads the sample rate, channels and data size from a PCM WAV file's header.
        internal static AudioClip FromWav(byte[] bytes)
        {
            var clip = new AudioClip();
            int bits = 16;
            for (int pos = 12; pos + 8 <= bytes.Length;)
            {
                string id = Encoding.ASCII.GetString(bytes, pos, 4);
                int size = BitConverter.ToInt32(bytes, pos + 4);
                if (id == "fmt ")
                {
                    clip.channels = BitConverter.ToInt16(bytes, pos + 10);
                    clip.frequency = BitConverter.ToInt32(bytes, pos + 12);
                    bits = BitConverter.ToInt16(bytes, pos + 22);
                }
                else if (id == "data")
                {
                    clip.samples = size / Math.Max(1, clip.channels * bits / 8);
                }
                pos += 8 + size + (size & 1);
            }
            return clip;
        }
    }

    // Plays its clip for the clip's length, until Stop, or on and on with loop; nothing is heard.
    public sealed class AudioSource : Behaviour
    {
        private bool playing_;
        private float position_;
        private float started_at_;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public int priority { get; set; } = 128;

        private float Elapsed { get { return playing_ ? position_ + Time.time - started_at_ : position_; } }

        public bool isPlaying
        {
            get { return playing_ && clip != null && (loop || Elapsed < clip.length); }
        }

        public int timeSamples
        {
            get
            {
                if (clip == null) return 0;
                float t = Elapsed;
                if (loop && clip.length > 0) t %= clip.length;
                return (int)(t * clip.frequency);
            }
            set
            {
                position_ = clip != null && clip.frequency > 0 ? value / (float)clip.frequency : 0f;
                started_at_ = Time.time;
            }
        }

        public void Play()
        {
            if (playing_ && !isPlaying) position_ = 0f;
            started_at_ = Time.time;
            playing_ = true;
        }

        public void Stop()
        {
            playing_ = false;
            position_ = 0f;
        }

        public void Pause()
        {
            position_ = Elapsed;
            playing_ = false;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache_ = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            if (EngineLoop.prefabs_.TryGetValue(path, out asset)) return asset;
            if (cache_.TryGetValue(path, out asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (var ext in new[] { ".csv", ".txt" })
            {
                if (File.Exists(file + ext)) asset = new TextAsset(File.ReadAllText(file + ext));
            }
            if (asset == null && File.Exists(file + ".wav")) asset = AudioClip.FromWav(File.ReadAllBytes(file + ".wav"));
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                cache_[path] = asset;
            }
            return asset;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }
    }
}
