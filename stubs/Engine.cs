// Stand-in for the engine's player loop, scene loading, time, coroutines and invokes, and the
// host-side entry (Engine) that loads a scene, steps one frame and clears the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Host-side: what the example host and the tests use to drive the stand-in.</summary>
    public static class Engine
    {
        /// <summary>Builds the named scene; handed in by the game. False for an unknown name.</summary>
        public static Func<string, bool> sceneBuilder;
        public static string sceneName => World.sceneName;
        public static readonly List<string> log = new List<string>();
        public static readonly List<string> labels = new List<string>();
        public static readonly List<(Vector3 from, Vector3 to)> lines = new List<(Vector3, Vector3)>();
        public static IEnumerable<GameObject> objects => World.objects.Where(g => !g.destroyed && g.activeInHierarchy);

        public static void LoadScene(string name) => World.Load(name);
        public static void Step(float seconds) => World.Step(seconds);

        /// <summary>Marks an object and its children as a prefab: outside the scene, never found,
        /// updated or hit, only copied.</summary>
        public static void Prefab(GameObject go)
        {
            go.isPrefab = true;
            World.objects.Remove(go);
            foreach (Transform child in go.transform.children) Prefab(child.gameObject);
        }

        /// <summary>Clears objects (kept ones too), time, input, log and PlayerPrefs in memory.</summary>
        public static void Clear()
        {
            foreach (GameObject g in World.objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            World.objects.Clear();
            World.coroutines.Clear();
            World.invokes.Clear();
            World.destroyQueue.Clear();
            World.contacts.Clear();
            World.pairs.Clear();
            World.sceneName = World.pendingScene = null;
            World.time = 0;
            Time.timeScale = 1;
            Time.deltaTime = 0;
            Input.keys.Clear();
            Input.touches = new Touch[0];
            log.Clear();
            labels.Clear();
            lines.Clear();
            PlayerPrefs.ClearMemory();
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double resumeAt;
        internal int frame;
        internal bool done;

        internal void Advance()
        {
            frame = World.frame;
            if (!routine.MoveNext()) { done = true; return; }
            wait = routine.Current;
            if (wait is WaitForSeconds w) resumeAt = World.time + w.seconds;
        }

        /// <summary>
        /// Any yield other than WaitForSeconds, a nested coroutine or IEnumerator included, resumes
        /// on the next frame; Unity waits for a yielded coroutine to finish.
        /// </summary>
        internal bool Ready => wait is WaitForSeconds ? World.time >= resumeAt - 1e-5 : frame < World.frame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)World.time;
        public static float timeScale = 1;
    }

    internal static class World
    {
        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float rate;
            internal bool cancelled;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<Rigidbody2D, HashSet<Collider2D>> contacts = new Dictionary<Rigidbody2D, HashSet<Collider2D>>();
        internal static HashSet<(GameObject, GameObject)> pairs = new HashSet<(GameObject, GameObject)>();
        internal static string sceneName, pendingScene;
        internal static double time;
        internal static int frame;
        static bool building;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Calls a message by name, private too; false when the behaviour has none.</summary>
        internal static bool Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return false;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.Log("Exception in " + b.GetType().Name + "." + name + ": " + e.InnerException); }
            return true;
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(g => !g.destroyed && g.activeInHierarchy)
            .SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        /// <summary>Runs Awake on the behaviours of an active object and its children, once.</summary>
        internal static void Awaken(GameObject go)
        {
            if (building || go.isPrefab || go.destroyed || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            foreach (Transform child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        internal static void Load(string name)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parentTransform == null && !g.keepOnLoad).ToList()) DestroyNow(g);
            sceneName = name;
            building = true;
            bool built;
            try { built = Engine.sceneBuilder != null && Engine.sceneBuilder(name); }
            finally { building = false; }
            if (!built) Debug.Log("Scene '" + name + "' couldn't be loaded: it is not one the game builds.");
            foreach (GameObject g in objects.Where(g => g.transform.parentTransform == null).ToList()) Awaken(g);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.enabled && !b.destroyed) { b.started = true; Call(b, "Start"); }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, message);
        }

        internal static void Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            Physics2D.Snapshot();
            RunStarts();
            // FixedUpdate runs exactly once per Step with the frame's deltaTime, whereas Unity
            // runs it on a fixed timestep, zero or more times per frame.
            Each("FixedUpdate");
            Each("Update");
            RunStarts();
            Physics2D.Simulate();
            foreach (Coroutine c in coroutines.ToList())
            {
                // Coroutines here stop only when their owner is destroyed; Unity also stops them
                // when the GameObject is deactivated.
                if (c.done || c.owner.destroyed) continue;
                if (c.Ready) c.Advance();
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            foreach (Invocation i in invokes.ToList())
            {
                if (i.cancelled || i.owner.destroyed || time < i.due - 1e-5) continue;
                if (i.rate > 0) i.due += i.rate; else i.cancelled = true;
                Call(i.owner, i.method);
            }
            invokes.RemoveAll(i => i.cancelled || i.owner.destroyed);
            Engine.labels.Clear();
            Each("OnGUI");
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        /// <summary>Destroys an object with its children now (a component alone if given one).</summary>
        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            // Destroying a single component sends it no OnDestroy, unlike Unity.
            if (o is Component c && !(o is Transform)) { c.destroyed = true; c.gameObject.components.Remove(c); return; }
            GameObject go = o as GameObject ?? ((Component)o).gameObject;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>())
                if (b.awoken) Call(b, "OnDestroy");
            go.destroyed = true;
            foreach (Component k in go.components) k.destroyed = true;
            go.transform.Attach(null);
            objects.Remove(go);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Each line gets the game time in front and is also kept in Engine.log; Unity's
            // console message carries no such prefix.
            string line = $"{Time.time,7:0.000} {message}";
            Engine.log.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Ignored here: frames advance only when the host calls Engine.Step.
        /// </summary>
        public static int targetFrameRate;
        /// <summary>
        /// Only logs the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 unless code sets them; in Unity these are read-only and report the
        /// real screen or window size.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => World.pendingScene = sceneName;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
