// Stand-in for the Unity engine: the frame loop, time, input, logging and quitting. `Engine` is the
// host's side of it (example/ runs frames and gives input through it); the rest are the engine
// members the game's scripts call. Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static long frame;
        internal static double now => frame * (double)FrameTime;

        private static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        private static bool pendingClick;
        internal static bool click;
        private static float pendingX, pendingY;
        internal static float mouseX, mouseY;

        /// <summary>What the crosshair is on: Physics.Raycast hits it.</summary>
        public static GameObject Aimed;
        public static bool QuitRequested { get; internal set; }

        // Input given between frames counts for the next frame; edges and mouse motion for that frame only.
        public static void Press(KeyCode key) => pendingDown.Add(key);
        public static void Release(KeyCode key) => pendingUp.Add(key);
        public static void Click() => pendingClick = true;
        public static void Mouse(float dx, float dy) { pendingX += dx; pendingY += dy; }

        /// <summary>Any object of the scene by name, shown or hidden.</summary>
        public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name);

        internal static void Show(string line) => Console.Out.WriteLine(line.Replace('\n', ' '));

        public static void Run(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i > 0 && !QuitRequested; i--)
                Frame();
        }

        /// <summary>One frame: Awake, Start, FixedUpdate, the rigidbodies' motion, Update, then coroutines.</summary>
        public static void Frame()
        {
            Swap(pendingDown, keysDown);
            Swap(pendingUp, keysUp);
            (click, pendingClick) = (pendingClick, false);
            (mouseX, mouseY, pendingX, pendingY) = (pendingX, pendingY, 0, 0);

            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            Each(behaviours, b => !b.awoken, b => { b.awoken = true; Call(b, "Awake"); });
            Each(behaviours, b => b.awoken && !b.started, b => { b.started = true; Call(b, "Start"); });
            Each(behaviours, b => b.started, b => Call(b, "FixedUpdate"));
            foreach (Rigidbody body in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Rigidbody>().ToList())
            {
                body.velocity = body.velocity * Math.Max(0f, 1f - body.drag * FrameTime);
                body.transform.position += body.velocity * FrameTime;
            }
            Each(behaviours, b => b.started, b => Call(b, "Update"));
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                bool alive = coroutine.owner != null && coroutine.owner.gameObject.activeInHierarchy;
                if (!alive || now >= coroutine.wakeAt - 1e-6)
                {
                    coroutines.Remove(coroutine);
                    if (alive)
                        Resume(coroutine);
                }
            }
            keysDown.Clear();
            keysUp.Clear();
            frame++;
        }

        private static void Swap(HashSet<KeyCode> pending, HashSet<KeyCode> current)
        {
            current.UnionWith(pending);
            pending.Clear();
        }

        private static void Each(List<MonoBehaviour> behaviours, Func<MonoBehaviour, bool> when, Action<MonoBehaviour> act)
        {
            foreach (MonoBehaviour b in behaviours)
                if (!b.destroyed && b.gameObject.activeInHierarchy && when(b))
                    act(b);
        }

        private static void Call(MonoBehaviour behaviour, string method) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);

        /// <summary>Runs a coroutine to its next yield; WaitForSeconds counts game time, anything else waits a frame.</summary>
        internal static void Resume(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
                return;
            coroutine.wakeAt = now + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : FrameTime / 2);
            coroutines.Add(coroutine);
        }

        /// <summary>Clears the scene and the engine's state, so another room can be built.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToList())
                o.DestroyTree();
            coroutines.Clear();
            pendingDown.Clear();
            pendingUp.Clear();
            pendingClick = false;
            pendingX = pendingY = 0;
            frame = 0;
            Aimed = null;
            QuitRequested = false;
            Random.generator = new System.Random(1);
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
        public static float time => (float)Engine.now;
    }

    public enum KeyCode { None, Escape, A, D, S, W }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Engine.keysUp.Contains(key);
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? Engine.mouseX : axisName == "Mouse Y" ? Engine.mouseY : 0f;
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.click;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        private string shown = "";

        public string text
        {
            get => shown;
            set { shown = value; UnityEngine.Engine.Show($"text {name}: {value}"); }
        }
    }
}
