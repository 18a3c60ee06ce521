// Stand-in for the Unity engine: the player loop. Frames is the host's side: it runs frames of given
// seconds, calling the scripts' lifecycle methods by reflection, as the engine would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Frames
    {
        // One frame: new scripts wake and start, then FixedUpdate, triggers, Update, due invokes and
        // coroutines, LateUpdate, agent movement and the destroys that are due.
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Scene.frame++;
            // Awake and OnEnable wait for the next Step here, unlike Unity, which calls them as
            // soon as an active object is created or activated.
            foreach (MonoBehaviour s in Scene.scripts.ToList())
                if (!s.awoken && s.gameObject.activeInHierarchy)
                {
                    s.awoken = true;
                    Scene.Call(s, "Awake");
                    if (s.enabled)
                        Scene.Call(s, "OnEnable");
                }
            foreach (MonoBehaviour s in Scene.scripts.ToList())
                if (s.awoken && !s.started && Scene.Running(s))
                {
                    s.started = true;
                    Scene.Call(s, "Start");
                }
            Scene.CallAll("FixedUpdate");
            Physics.CheckTriggers();
            Scene.CallAll("Update");
            Scene.RunDue();
            Scene.CallAll("LateUpdate");
            foreach (AI.NavMeshAgent agent in Scene.Active<AI.NavMeshAgent>().ToList())
                if (agent.enabled)
                    agent.Move();
            foreach (KeyValuePair<Object, float> d in Scene.destroys.Where(d => d.Value <= Time.time + Scene.Epsilon).ToList())
            {
                Scene.destroys.Remove(d);
                if (d.Key is GameObject)
                    ((GameObject)d.Key).Kill();
                else
                    d.Key.destroyed = true;
            }
            Scene.scripts.RemoveAll(s => s.destroyed);
        }

        // A run of the given seconds at 60 frames a second.
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++)
                Step(1f / 60);
        }

        // Takes an object and its children out of the scene, as a prefab asset.
        public static void Prefab(GameObject go)
        {
            go.inScene = false;
            foreach (Transform child in go.transform)
                Prefab(child.gameObject);
        }

        // Empties the scene and resets time, for a new scene built by the host.
        public static void Clear()
        {
            foreach (GameObject go in Scene.objects.ToList())
                go.Kill();
            Scene.scripts.Clear();
            Scene.coroutines.Clear();
            Scene.invokes.Clear();
            Scene.destroys.Clear();
            Time.time = 0f;
            Time.timeScale = 1f;
        }
    }

    static class Scene
    {
        internal const float Epsilon = 1e-4f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static int frame;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // The components of type T on the scene's active objects.
        internal static IEnumerable<T> Active<T>()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>();
        }

        internal static bool Running(MonoBehaviour s)
        {
            return s.enabled && !s.destroyed && s.gameObject.activeInHierarchy;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!methods.ContainsKey(key))
                methods[key] = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[key];
        }

        // Calls a script's method; an exception is printed, as Unity's console would, and play goes on.
        internal static void Call(MonoBehaviour s, string name, params object[] args)
        {
            MethodInfo m = Method(s.GetType(), name);
            if (m == null)
                return;
            try
            {
                m.Invoke(s, args.Length == m.GetParameters().Length ? args : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void CallAll(string name)
        {
            foreach (MonoBehaviour s in scripts.ToList())
                if (s.started && Running(s))
                    Call(s, name);
        }

        // Runs a coroutine up to its next yield and notes when it may go on.
        internal static void Advance(Coroutine c)
        {
            bool more = false;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            if (!more || c.stopped)
            {
                coroutines.Remove(c);
                return;
            }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeAt = Time.time + (wait == null ? 0f : wait.seconds);
            c.frame = frame;
        }

        internal static void RunDue()
        {
            foreach (Invocation i in invokes.ToList())
                if (invokes.Contains(i) && i.due <= Time.time + Epsilon)
                {
                    invokes.Remove(i);
                    if (i.owner)
                        Call(i.owner, i.method);
                }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.stopped || !c.owner || !c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if (coroutines.Contains(c) && c.frame < frame && c.resumeAt <= Time.time + Epsilon)
                    Advance(c);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// This stub draws nothing, unlike Unity, which draws the ray in the Scene view for the
        /// given duration.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary while the process runs, unlike Unity, which saves
        /// PlayerPrefs to disk so they last between runs.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return prefs.ContainsKey(key) ? (int)prefs[key] : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return prefs.ContainsKey(key) ? (float)prefs[key] : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Application
    {
        public static string loadedLevelName = "";

        // Records the level and destroys the scene's objects at the end of the frame; the host builds
        // the next scene.
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            foreach (GameObject go in Scene.objects.ToList())
                Object.Destroy(go);
        }
    }

    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is ignored in this stub, unlike Unity, which shows it above the field in
        /// the Inspector.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The tooltip text is ignored in this stub, unlike Unity, which shows it when the pointer
        /// rests on the field in the Inspector.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// This stub has no members, unlike Unity's SceneManager, which loads and unloads scenes.
    /// </summary>
    public static class SceneManager
    {
    }
}
