// Stands in for the Unity engine (UnityEngine), which can't run here: time, input, screen, log, JSON,
// and the frame loop that the host (StandIn.Engine) drives.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha5, Alpha6, Alpha7,
        B, C, D, E, F, G, H, M, N, P, Q, R, S, T, U, W, Y,
        Escape, Space, Tab, Plus, Mouse0, Mouse1, Mouse2
    }

    public static class Time
    {
        internal const float step = 1f / 60f;
        /// <summary>
        /// Each frame advances the clock by a fixed 1/60 second times timeScale, unlike Unity,
        /// where deltaTime is the measured length of the last frame.
        /// </summary>
        internal static float frameDelta = step;
        internal static double fixedLeft; // scaled time not yet run as fixed steps
        internal static bool inFixed;
        public static float timeScale = 1;
        public static float time { get; internal set; }
        /// <summary>
        /// Grows by one fixed step per frame whatever timeScale is, rather than by wall-clock time
        /// as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        /// <summary>
        /// Fixed at 0.02 and read-only in this stub, unlike Unity, where fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        internal static float scroll;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        public static float GetAxis(string axisName)
        {
            // Any other axis name gives 0 in this stub, unlike Unity, which reads the axes set up
            // in its input manager and throws for a name that is not set up.
            return axisName == "Mouse ScrollWheel" ? scroll : 0;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static bool fullScreen { get; internal set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Stored but never read here, since the host runs frames itself, unlike Unity, where it
        /// limits the frame rate.
        /// </summary>
        public static int targetFrameRate;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            World.log.Add(message == null ? "Null" : message.ToString());
        }

        // no renderer here
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0)
        {
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// With IncludeFields, System.Text.Json writes public fields and also public properties,
        /// unlike Unity's JsonUtility, which ignores properties.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    // the scene and one frame of it
    internal static class World
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<Camera> cameras = new List<Camera>();
        public static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        public static readonly List<string> log = new List<string>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Clear()
        {
            objects.Clear();
            cameras.Clear();
            destroys.Clear();
            touching.Clear();
        }

        // calls a message by name; an exception is logged and the frame goes on
        public static bool Call(MonoBehaviour m, string name, object arg, bool withArg)
        {
            Type type = m.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (mi.Name == name && mi.GetParameters().Length <= 1)
                        {
                            method = mi;
                        }
                    }
                }
                methods[(type, name)] = method;
            }
            if (method == null)
            {
                return false;
            }
            ParameterInfo[] ps = method.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { withArg ? Convert(arg, ps[0].ParameterType) : null };
            try
            {
                method.Invoke(m, args);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException;
                log.Add(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
            }
            return true;
        }

        static object Convert(object arg, Type type)
        {
            if (arg is string s && type != typeof(string))
            {
                return System.Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            return arg;
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
            {
                if (g.activeInHierarchy)
                {
                    foreach (Component c in g.components)
                    {
                        if (c is MonoBehaviour m && m.enabled && !m.dead)
                        {
                            list.Add(m);
                        }
                    }
                }
            }
            return list;
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour m in Running())
            {
                if (!m.IsDead && m.enabled && m.gameObject.activeInHierarchy)
                {
                    Call(m, message, null, false);
                }
            }
        }

        public static void Frame()
        {
            Time.frameDelta = Time.step * Time.timeScale;
            Time.time += Time.frameDelta;
            Time.realtimeSinceStartup += Time.step;
            foreach (MonoBehaviour m in Running())
            {
                if (!m.started && !m.IsDead)
                {
                    m.started = true;
                    Call(m, "Start", null, false);
                }
            }
            // FixedUpdate once for each whole fixed step of scaled time, each followed by the physics step
            Time.fixedLeft += Time.frameDelta;
            Time.inFixed = true;
            while (Time.fixedLeft >= Time.fixedDeltaTime - 1e-6)
            {
                Time.fixedLeft -= Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics2D.Step(touching);
            }
            Time.inFixed = false;
            Each("Update");
            Each("LateUpdate");
            foreach ((Object obj, float due) in destroys.ToArray())
            {
                if (due <= Time.time)
                {
                    destroys.Remove((obj, due));
                    Kill(obj);
                }
            }
            objects.RemoveAll(g => g.dead);
            Input.down.Clear();
            Input.up.Clear();
            Input.scroll = 0;
        }

        static void Kill(Object obj)
        {
            if (obj.IsDead)
            {
                return;
            }
            if (obj is GameObject g)
            {
                Transform t = (Transform)g.components[0];
                foreach (Transform child in t.children.ToArray())
                {
                    Kill(child.gameObject);
                }
                foreach (Component c in g.components)
                {
                    Kill(c);
                }
                if (t.parentTransform != null)
                {
                    t.parentTransform.children.Remove(t);
                }
                g.dead = true;
            }
            else if (obj is Component c)
            {
                if (c is Collider2D col)
                {
                    Physics2D.Remove(touching, col);
                }
                c.dead = true;
                if (c is Camera cam)
                {
                    cameras.Remove(cam);
                }
            }
            else
            {
                obj.dead = true;
            }
        }
    }
}

namespace StandIn
{
    using UnityEngine;

    /// <summary>
    /// What the engine does from outside: load a scene, run frames, press keys, move the mouse, turn the wheel.
    /// </summary>
    public static class Engine
    {
        public static List<string> Log => World.log;

        public static IEnumerable<GameObject> Objects => World.objects.FindAll(g => !g.dead);

        public static Component[] Components(GameObject g) => g.components.FindAll(c => !c.dead).ToArray();

        // empties the world and creates the scene: a GameObject of that name with the script of that name
        public static GameObject LoadScene(string name)
        {
            World.Clear();
            World.log.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Input.scroll = 0;
            Input.mousePosition = Vector3.zero;
            Time.timeScale = 1;
            Time.time = 0;
            Time.realtimeSinceStartup = 0;
            Time.frameDelta = Time.step;
            Time.fixedLeft = 0;
            Screen.SetResolution(1280, 720, false);
            UnityEngine.Random.source = new System.Random(0);
            GameObject scene = new GameObject(name);
            Type t = Type.GetType(name + ", Assembly-CSharp");
            if (t == null || !t.IsSubclassOf(typeof(MonoBehaviour)))
            {
                throw new ArgumentException("no scene " + name);
            }
            scene.AddComponent(t);
            return scene;
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                World.Frame();
            }
        }

        public static void Press(KeyCode key)
        {
            Input.held.Add(key);
            Input.down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            Input.held.Remove(key);
            Input.up.Add(key);
        }

        // the mouse in screen pixels from the bottom-left
        public static void Mouse(Vector3 pixel)
        {
            Input.mousePosition = new Vector3(pixel.x, pixel.y, 0);
        }

        public static void Scroll(float delta)
        {
            Input.scroll = delta;
        }

        // calls a method on the object's scripts, as a UI event or SendMessage would
        public static void Send(GameObject target, string method, object arg = null)
        {
            target.SendMessage(method, arg);
        }
    }
}
