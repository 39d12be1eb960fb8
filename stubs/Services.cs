// Stand-in for Unity's engine services and small components (a plain replacement, not Unity's code): Time,
// Input, Screen, Application, Random, LayerMask, PlayerPrefs (kept in a text file), Resources, SceneManager,
// and Animator, LineRenderer, ParticleSystem, AudioSource, AudioClip and UI.Text with no rendering or sound:
// what they are told to play or draw is recorded for the host to read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, smoothDeltaTime, timeScale = 1f;
    }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
    }

    /// <summary>Devices as the host or a test sets them; button down and up are seen for one frame.</summary>
    public static class Input
    {
        public static bool mouseHeld;
        static bool wasHeld;
        public static Vector3 mousePosition;
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static List<Touch> touches = new List<Touch>();

        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !mouseHeld && wasHeld;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        internal static void endFrame() => wasHeld = mouseHeld;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static float dpi = 160;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public struct LayerMask
    {
        public static Dictionary<string, int> layers = new Dictionary<string, int>();
        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int l) ? l : -1;
    }

    /// <summary>Keys and values kept in a text file, one "key TAB value" a line, so a later run finds them.</summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> values;
        static string loaded;

        static Dictionary<string, string> all()
        {
            if (loaded != path)
            {
                loaded = path;
                values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
            }
            return values;
        }

        static string get(string key) => all().TryGetValue(key, out string v) ? v : null;

        static void set(string key, string value)
        {
            all()[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static string GetString(string key) => get(key) ?? "";
        public static float GetFloat(string key) => float.Parse(get(key) ?? "0", CultureInfo.InvariantCulture);
        public static int GetInt(string key) => int.Parse(get(key) ?? "0", CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => set(key, value);
        public static void SetFloat(string key, float value) => set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetInt(string key, int value) => set(key, value.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>Assets the host registers by path; a registered GameObject leaves the scene and stays a template.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, GameObject asset)
        {
            Engine.roots.Remove(asset);
            assets[path] = asset;
        }

        public static Object Load(string path, Type systemTypeInstance) => assets.TryGetValue(path, out Object a) ? a : null;
    }

    public class Animator : Component
    {
        public List<(string state, float time)> played = new List<(string, float)>();
        public void Play(string stateName, int layer, float normalizedTime) => played.Add((stateName, Time.time));
    }

    public class LineRenderer : Component
    {
        public bool enabled;
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class ParticleSystem : Component
    {
        public float startSize;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>Each scene is what the host's builder for its name makes; a name with no builder loads empty.</summary>
    public static class SceneManager
    {
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active, pending;

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>Inside a frame the load waits for the frame's end, as Unity's does.</summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
            if (!Engine.inFrame) flush();
        }

        internal static void flush()
        {
            if (pending == null) return;
            active = pending;
            pending = null;
            Engine.load(builders.GetValueOrDefault(active));
        }
    }
}
