// Stand-in for the engine's other components and services that src/ touches: Camera, Renderer,
// Animator, AudioSource, GUI, Gizmos, PlayerPrefs (kept in a file), Input, WWW (a real HTTP GET),
// JsonUtility (real parsing) and the assets' placeholders. No device: sound is logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
        public static Camera current => main;

        /// <summary>Orthographic, centred on the camera; Screen.height pixels span 2 × orthographicSize.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Unity's version uses the camera's rotation and projection; this one always maps as
            // if unrotated.
            float perUnit = Screen.height / (2 * orthographicSize);
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width / 2f + d.x * perUnit, Screen.height / 2f + d.y * perUnit, d.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Unity sizes bounds from what is rendered. Here the box is centred on the position and
        /// sized by lossyScale alone, so an unscaled object spans one unit whatever its sprite.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second here, whereas Unity's length is the clip's real duration.
        /// </summary>
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        double playingUntil = -1;
        public bool isPlaying => World.time < playingUntil;

        /// <summary>
        /// volumeScale is ignored and nothing is heard; the clip's name is logged instead. Unity
        /// plays the clip at the scaled volume.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            Debug.Log("sound " + clip.name);
            playingUntil = Math.Max(playingUntil, World.time + clip.length);
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly double startTime = World.time;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;

        /// <summary>One loop lasts one second of game time.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = (float)(World.time - startTime) };
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>No screen: the labels of the last frame are kept for the host.</summary>
        public static void Label(Rect position, string text, GUIStyle style) => Engine.labels.Add(text);
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) => Engine.lines.Add((from, to));
    }

    public static class PlayerPrefs
    {
        /// <summary>Host-side: the file the prefs are kept in.</summary>
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PlayerPrefs.txt");
        static Dictionary<string, object> prefs;

        /// <summary>Host-side: every saved key with its value.</summary>
        public static IReadOnlyDictionary<string, object> all => Prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                        prefs[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[2];
                return prefs;
            }
        }

        internal static void ClearMemory() => prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static void DeleteAll() => Prefs.Clear();
        public static void Save() => File.WriteAllLines(path, Prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
    }

    public enum KeyCode { UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        /// <summary>Host-side: the keys held now.</summary>
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        /// <summary>Set by the host.</summary>
        public static Touch[] touches { get; set; } = new Touch[0];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static Touch GetTouch(int index) => touches[index];
    }

    /// <summary>A real HTTP GET, done when it is made; a coroutine that yields it goes on next frame.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text { get; }
        public string error { get; }

        public WWW(string url)
        {
            try
            {
                HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
                text = "";
            }
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
