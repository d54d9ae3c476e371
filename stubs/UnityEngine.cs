// Stand-in for the Unity engine, which cannot run here: the members that the scripts call, and
// Engine, which runs the frames and scene loads as Unity would for a host that lays out the scenes.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        // As in Unity, a disabled component is found; a component of an inactive object is not.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string name;
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag, unlike Unity, which also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) { Engine.Run(routine); }
    }

    public static class Engine
    {
        public static List<GameObject> Objects = new List<GameObject>();
        public static string Scene;
        // Lays out the scene of that name, since scene files are not written.
        public static System.Action<string> Loader;
        internal static string pending;
        static float clock;
        static List<(IEnumerator routine, float at)> coroutines = new List<(IEnumerator, float)>();

        public static bool Loading => pending != null;

        // A coroutine runs at once to its first yield; WaitForSeconds counts scaled time.
        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((routine, clock + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static object Send(MonoBehaviour script, string message) =>
            script.enabled && script.gameObject.activeInHierarchy
                ? script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null)
                : null;

        public static void Frame(float seconds)
        {
            // A load asked for in the last frame takes effect now, dropping the old scene.
            if (pending != null)
            {
                Scene = pending;
                pending = null;
                Objects.Clear();
                coroutines.Clear();
                Loader(Scene);
            }
            clock += seconds * Time.timeScale;
            var scripts = Objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var script in scripts)
            {
                if (!script.started && script.enabled && script.gameObject.activeInHierarchy)
                {
                    script.started = true;
                    if (Send(script, "Start") is IEnumerator routine) Run(routine);
                }
            }
            foreach (var script in scripts) Send(script, "Update");
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.at > clock) continue;
                coroutines.Remove(coroutine);
                Run(coroutine.routine);
            }
            foreach (var script in scripts) Send(script, "OnGUI");
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        /// <summary>
        /// Whole numbers print without decimals, as "(40, 20)", unlike Unity, which writes each
        /// axis with a fixed number of decimals.
        /// </summary>
        public override string ToString() => "(" + x + ", " + y + ")";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 center => new Vector2(x + width / 2, y + height / 2);
        public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }

    public struct Touch { public Vector2 position; }

    // The host puts the fingers on the screen.
    public static class Input { public static Touch[] touches = new Touch[0]; }

    public class Texture2D : Object { }

    public class AudioClip : Object { }

    /// <summary>
    /// Plays nothing, unlike Unity.
    /// </summary>
    public class AudioSource : Behaviour { public void PlayOneShot(AudioClip clip) { } }

    public static class GUI { public static void DrawTexture(Rect position, Texture2D image) { } }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this process's memory, unlike Unity, which keeps prefs between runs;
        /// only ints are stored.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Time { public static float timeScale = 1; }

    public static class Debug
    {
        public static void Log(object message) { System.Console.Error.WriteLine(message); }
        public static void LogError(object message) { System.Console.Error.WriteLine(message); }
    }

    public static class Application
    {
        public static string openedURL;
        public static bool quit;
        /// <summary>
        /// Logs and records the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Open " + url); openedURL = url; }
        /// <summary>
        /// Only sets the flag that Host checks before each line, unlike Unity, which closes the
        /// player.
        /// </summary>
        public static void Quit() { quit = true; }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component { public float fillAmount = 1; }
    public class Text : Component { public string text = ""; }
    public class Button : Component { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { public static void LoadScene(string sceneName) { Engine.pending = sceneName; } }
}

namespace UnityEngine.SocialPlatforms { }
namespace UnityEngine.EventSystems { }
namespace UnityEngine.iOS { }
namespace UnityEngine.Advertisements { }
