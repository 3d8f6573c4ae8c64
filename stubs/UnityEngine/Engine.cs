// Stand-in for the Unity engine: the frame loop, scenes, cloning and destroying, and the small
// static services (time, input, screen, camera, prefs, web requests, log). Engine is the one
// host-facing entry that is not Unity's: register and load a scene, run frames, set the mouse,
// reset everything between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// A destroy, an invoke or a coroutine waiting for its time.
        /// </summary>
        internal class Timed
        {
            public Object target;
            public string method;
            public IEnumerator routine;
            public float due;
            public int frame;
        }

        internal const float FrameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Timed> destroys = new List<Timed>();
        internal static List<Timed> invokes = new List<Timed>();
        internal static List<Timed> routines = new List<Timed>();
        internal static int frame;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene;
        static int building;

        public static void Register(string scene, Action build)
        {
            scenes[scene] = build;
        }

        /// <summary>
        /// Destroys what is not kept, builds the scene, then wakes what it made.
        /// </summary>
        public static void Load(string scene)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList())
            {
                DestroyNow(g);
            }
            Application.loadedLevelName = scene;
            building++;
            scenes[scene]();
            building--;
            WakeAll(objects.ToList());
        }

        internal static void LoadLater(string scene)
        {
            pendingScene = scene;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Start for new scripts, FixedUpdate and the physics step, Update, due invokes and
        /// coroutines, LateUpdate, then destroys and scene loads.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour mb in Running())
            {
                if (!mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    mb.Send("Start");
                }
            }
            // FixedUpdate and one physics step run once per frame here, and not at all at
            // timeScale 0; Unity runs them as often as its fixed step fits into the elapsed time.
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            Send("Update");
            foreach (Timed t in invokes.Where(Due).ToList())
            {
                if (invokes.Remove(t))
                {
                    ((MonoBehaviour)t.target).Send(t.method);
                }
            }
            foreach (Timed t in routines.Where(Due).ToList())
            {
                if (routines.Contains(t))
                {
                    Resume(t);
                }
            }
            Send("LateUpdate");
            for (List<Timed> due = destroys.Where(Due).ToList(); due.Count > 0; due = destroys.Where(Due).ToList())
            {
                foreach (Timed t in due)
                {
                    destroys.Remove(t);
                    DestroyNow(t.target);
                }
            }
            Input.down = Input.up = false;
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
        }

        /// <summary>
        /// The mouse for the next frame; down and up are true in the frame of the press or release.
        /// </summary>
        public static void Mouse(float x, float y, bool down, bool up)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.down = down;
            Input.up = up;
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            destroys.Clear();
            invokes.Clear();
            routines.Clear();
            scenes.Clear();
            pendingScene = null;
            frame = 0;
            Time.time = 0;
            Time.timeScale = 1;
            Physics2D.touching.Clear();
            PlayerPrefs.DeleteAll();
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
        }

        static bool Due(Timed t) => t.frame < frame && t.due <= Time.time + 1E-05f;

        static IEnumerable<MonoBehaviour> Running()
        {
            return objects.ToList().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>();
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.Send(message);
                }
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
            }
        }

        internal static void Resume(Timed co)
        {
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more)
            {
                routines.Remove(co);
                return;
            }
            co.frame = frame;
            co.due = Time.time + (co.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        /// <summary>
        /// Awake (once) and OnEnable for a script whose object is active, unless a scene or a clone
        /// is still being built.
        /// </summary>
        internal static void Wake(Component c)
        {
            if (building == 0 && c is MonoBehaviour mb && !mb.awoken && mb.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                mb.Send("Awake");
                if (mb.enabled && !mb.destroyed)
                {
                    mb.Send("OnEnable");
                }
            }
        }

        static void WakeAll(IEnumerable<GameObject> gos)
        {
            foreach (GameObject g in gos)
            {
                g.components.ToList().ForEach(Wake);
            }
        }

        /// <summary>
        /// The object and those under it that are not inactive themselves wake or stop: an
        /// inactive object's coroutines and invokes end and its bodies come to rest.
        /// </summary>
        internal static void Activate(GameObject g, bool on)
        {
            foreach (Component c in g.components.ToList())
            {
                if (on)
                {
                    if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
                    {
                        mb.Send("OnEnable");
                    }
                    Wake(c);
                }
                else
                {
                    if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
                    {
                        mb.Send("OnDisable");
                    }
                    Stop(c);
                    if (c is Rigidbody2D rb)
                    {
                        rb.velocity = Vector2.zero;
                    }
                }
            }
            foreach (Transform child in g.transform.children.ToList().Where(t => t.gameObject.active))
            {
                Activate(child.gameObject, on);
            }
        }

        static void Stop(Component c)
        {
            invokes.RemoveAll(t => ReferenceEquals(t.target, c));
            routines.RemoveAll(t => ReferenceEquals(t.target, c));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in g.components.ToList())
                {
                    DestroyNow(c);
                }
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
                g.destroyed = true;
                return;
            }
            Component component = (Component)obj;
            if (component is MonoBehaviour mb && mb.awoken)
            {
                mb.Send("OnDestroy");
            }
            Stop(component);
            component.destroyed = true;
            if (!(component is Transform))
            {
                component.gameObject.components.Remove(component);
            }
        }

        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            building++;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = Copy(original.transform, null, map);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            building--;
            WakeAll(map.Values.OfType<GameObject>().ToList());
            return clone;
        }

        internal static GameObject Clone(GameObject original)
        {
            return Clone(original, original.transform.position, original.transform.rotation);
        }

        static GameObject Copy(Transform t, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(t.name) { tag = t.gameObject.tag, active = t.gameObject.active };
            map[t.gameObject] = g;
            map[t] = g.transform;
            g.transform.SetParent(parent);
            g.transform.localPosition = t.localPosition;
            g.transform.localRotation = t.localRotation;
            g.transform.localScale = t.localScale;
            foreach (Component c in t.gameObject.components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in t.children)
            {
                Copy(child, g.transform, map);
            }
            return g;
        }

        /// <summary>
        /// Scripts' public fields, and every field of the stand-in's own components, are copied;
        /// references into the original's hierarchy point at their clones.
        /// </summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
            {
                ((Behaviour)to).m_enabled = b.m_enabled;
            }
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Private fields of scripts are never copied here, even those Unity copies because
                // they are marked serialized.
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
                if (t.Assembly == typeof(Engine).Assembly)
                {
                    flags |= BindingFlags.NonPublic;
                }
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    object value = f.GetValue(from);
                    if (!(value is IDictionary))
                    {
                        f.SetValue(to, Map(value, map));
                    }
                }
            }
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object clone) ? clone : o;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Map(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Map(item, map));
                }
                return copy;
            }
            return value;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A frame is 0.02 s of scaled time; at timeScale 0 nothing timed moves.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float deltaTime => Engine.FrameTime * timeScale;
    }

    public static class Input
    {
        internal static bool down;
        internal static bool up;
        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only the left button is modelled here; Unity also reports the other buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size here; Unity gives the size of the window or screen.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);

        /// <summary>
        /// Orthographic: the screen's height spans twice orthographicSize.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize * 2 / Screen.height;
            // The camera's rotation is ignored here; Unity applies it.
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * unit, p.y + (position.y - Screen.height / 2f) * unit, p.z + position.z);
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static string loadedLevelName { get; internal set; }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
        }

        public static void LoadLevel(string name)
        {
            Engine.LoadLater(name);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    /// <summary>
    /// Whole numbers kept in a file in the user's data folder, one for each program that runs the
    /// game, so they last between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "archery-game", Assembly.GetEntryAssembly()?.GetName().Name + ".prefs");
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Values.TryGetValue(key, out int v) ? v : 0;
        /// <summary>
        /// Held in memory until Save; Unity also writes the values out when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, int>();
        }
    }

    /// <summary>
    /// Reads a file:// or http:// address at once; error is null on success.
    /// </summary>
    public class WWW
    {
        public string text;
        public string error;

        public WWW(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                // Fetched synchronously in the constructor; Unity's WWW loads in the background
                // and is waited on by yielding it or polling isDone.
                text = uri.IsFile ? File.ReadAllText(uri.LocalPath) : new HttpClient().GetStringAsync(uri).Result;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
