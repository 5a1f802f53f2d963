// Stand-in for the Unity engine's services and components: Time, Input, Screen, Application,
// Debug, PlayerPrefs, Resources, Camera, Rigidbody, Collider, audio, ParticleSystem, Animator and
// GUIText. Models, clips and effects are art: blank here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }
        /// <summary>
        /// Every index gives the mouse position here; Unity throws for an index at or beyond
        /// touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { position = new Vector2(mousePosition.x, mousePosition.y) };
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub; Unity reports the actual window or device size.
        /// </summary>
        public const int width = 1280, height = 720;
        public static bool showCursor { get; set; } = true;
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, whatever the machine; Unity reports the platform that is
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string loadedLevelName { get; internal set; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.LoadLevel(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("[Warning] " + message);
        public static void LogException(Exception exception) => Console.Out.WriteLine("[Exception] " + exception);
    }

    /// <summary>Kept in a text file, one key a line: key TAB int|string TAB value.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, (bool isInt, string value)> data;

        private static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS") is { Length: > 0 } p ? p : "PlayerPrefs.txt";

        private static Dictionary<string, (bool isInt, string value)> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, (bool, string)>();
                if (File.Exists(Path))
                    foreach (var parts in File.ReadAllLines(Path).Select(l => l.Split('\t', 3)).Where(p => p.Length == 3))
                        data[parts[0]] = (parts[1] == "int", parts[2]);
                return data;
            }
        }

        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) =>
            Data.TryGetValue(key, out var v) && v.isInt ? int.Parse(v.value, CultureInfo.InvariantCulture) : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Data.TryGetValue(key, out var v) && !v.isInt ? v.value : defaultValue;

        public static void SetInt(string key, int value) => Set(key, (true, value.ToString(CultureInfo.InvariantCulture)));
        public static void SetString(string key, string value) => Set(key, (false, value));

        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }

        /// <summary>
        /// Each set rewrites the whole file at once in this stub; Unity keeps changes in memory
        /// until PlayerPrefs.Save or quitting.
        /// </summary>
        private static void Set(string key, (bool, string) value)
        {
            Data[key] = value;
            Save();
        }

        private static void Save() =>
            File.WriteAllLines(Path, data.Select(p => p.Key + "\t" + (p.Value.isInt ? "int" : "string") + "\t" + p.Value.value));
    }

    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

        /// <summary>The effects are missing art: a blank placeholder prefab of that name, the same each time.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // An unknown path gets a new placeholder here, so Load never returns null, whereas
            // Unity returns null when nothing exists at the path.
            if (!assets.TryGetValue(path, out var asset))
                assets[path] = asset = Engine.Prefab(new GameObject(path));
            return asset;
        }
    }

    /// <summary>Plain perspective from the camera's position looking along +z, 60 degree view, 16:9.</summary>
    public sealed class Camera : Component
    {
        private const float HalfHeight = 0.57735f, HalfWidth = HalfHeight * 16f / 9f;

        public static Camera main =>
            GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Ray ViewportPointToRay(Vector3 position) =>
            new Ray(transform.position, new Vector3((position.x * 2f - 1f) * HalfWidth, (position.y * 2f - 1f) * HalfHeight, 1f));

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3(
            (position.x / Screen.width * 2f - 1f) * HalfWidth * position.z,
            (position.y / Screen.height * 2f - 1f) * HalfHeight * position.z,
            position.z);
    }

    /// <summary>No physics: nothing moves it; AddForce changes the velocity as one fixed step would.</summary>
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public void AddForce(Vector3 force) => velocity += force * 0.02f / mass;
    }

    public sealed class Collider : Component { }

    public sealed class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public sealed class AudioSource : Component
    {
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) played.Add(clip);
        }

        internal override Component Clone()
        {
            var copy = (AudioSource)base.Clone();
            copy.played = new List<AudioClip>();
            return copy;
        }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    public sealed class Animator : Component
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;

        internal override Component Clone()
        {
            var copy = (Animator)base.Clone();
            copy.floats = new Dictionary<string, float>(floats);
            return copy;
        }
    }

    public sealed class GUIText : Component
    {
        public string text;
    }
}
