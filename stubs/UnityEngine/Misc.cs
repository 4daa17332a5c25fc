// Stand-in for the Unity engine: Time, Input, Application, PlayerPrefs, Debug, attributes, yield
// instructions, and sprites, sound, animation and particles with no device behind them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Application
    {
        internal static bool quitRequested;
        public static int targetFrameRate = -1;
        public static string companyName = "BrivaVia";
        public static string productName = "DungeonCrawler";
        public static bool isQuitting { get { return quitRequested; } }
        public static void Quit() { quitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("Opening URL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>Strings kept in a JSON file; its path is the setting FilePath (env PLAYERPREFS_FILE).</summary>
    public static class PlayerPrefs
    {
        static string _filePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";
        static Dictionary<string, string> values;

        public static string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(_filePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_filePath)) : new Dictionary<string, string>();
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        /// <summary>
        /// Ints and strings share one string dictionary. GetInt therefore parses whatever string is
        /// stored and throws on text such as "abc" written by SetString, while Unity keeps the two
        /// types apart.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        /// <summary>
        /// The file is written only here, unlike Unity, which also saves PlayerPrefs when the
        /// application quits.
        /// </summary>
        public static void Save() { File.WriteAllText(_filePath, JsonSerializer.Serialize(Values)); }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        internal AudioClip playing;
        float endTime;

        public bool isPlaying { get { return playing != null && Time.time < endTime; } }
        public void Play() { Start(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Start(clip); }
        public void Stop() { playing = null; }

        void Start(AudioClip c)
        {
            playing = c;
            endTime = Time.time + (c != null ? c.length / Math.Max(pitch, 0.01f) : 0f);
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return state == name; }
    }

    public struct AnimatorTransitionInfo
    {
        public bool IsName(string name) { return false; }
    }

    /// <summary>Plays named states of one second each; no transitions.</summary>
    public class Animator : Behaviour
    {
        string state = string.Empty;
        float startTime;

        public void Play(string stateName)
        {
            state = stateName;
            startTime = Time.time;
        }

        /// <summary>
        /// normalizedTime is the number of seconds since Play, with no division by a clip length.
        /// For example, Play at time 2 gives 0.5 at time 2.5, whichever state is playing.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state, normalizedTime = Time.time - startTime }; }
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }
    }

    /// <summary>An animation plays for a set length.</summary>
    public class Animation : Behaviour
    {
        internal float length = 1.5f;
        bool playing;
        float startTime;

        public bool isPlaying { get { return playing && Time.time < startTime + length; } }
        public bool Play() { playing = true; startTime = Time.time; return true; }
        public void Rewind() { startTime = Time.time; }
    }

    public class ParticleSystem : Component
    {
        internal bool playing, emitting;
        public void Play() { playing = true; }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
        }
    }
}
