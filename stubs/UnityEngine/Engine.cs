// Stand-in for the Unity engine: the frame loop, scenes, time, input, coroutines and messages. The
// host registers the scenes, starts one and runs frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static KeyCode[] pressed = new KeyCode[0];
        internal static string scene, pending;
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frame;
        public static bool quit;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
            public int frame;
        }

        public static void AddScene(string name, Action build) => scenes[name] = build;

        public static void Start(string sceneName)
        {
            quit = false;
            Load(sceneName);
        }

        // One frame of Time.fixedDeltaTime, with the given keys pressed during it.
        public static void Frame(params KeyCode[] keys)
        {
            frame++;
            pressed = keys;
            StartBehaviours();
            if (Time.timeScale > 0)
                foreach (var behaviour in Behaviours(true))
                    Send(behaviour, "FixedUpdate");
            foreach (var behaviour in Behaviours(true))
                Send(behaviour, "Update");
            foreach (var routine in routines.ToArray())
                Resume(routine);
            foreach (var behaviour in Behaviours(true))
                Send(behaviour, "LateUpdate");
            pressed = new KeyCode[0];
            if (pending != null)
                Load(pending);
        }

        static void Load(string sceneName)
        {
            pending = null;
            foreach (var gameObject in objects.ToArray())
                gameObject.Remove();
            routines.Clear();
            scene = sceneName;
            scenes[sceneName]();
            StartBehaviours();
        }

        // Start runs once for each behaviour of an active object before its first update: for a new
        // scene's as soon as it is built, so that no button is pressed before it.
        static void StartBehaviours()
        {
            foreach (var behaviour in Behaviours(false))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours(bool started) =>
            objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray())
                .Where(b => b && b.gameObject.activeSelf && b.started == started);

        // Calls the message's method, private ones too, on the behaviour or on each behaviour of the object.
        internal static void Send(Object target, string message, params object[] args)
        {
            var behaviours = target is GameObject gameObject ? gameObject.components.OfType<MonoBehaviour>().ToArray() : new[] { (MonoBehaviour)target };
            foreach (var behaviour in behaviours)
                behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>
        /// A routine whose object is inactive only waits here and goes on once the object is active
        /// again; Unity instead stops an object's coroutines when the object is deactivated.
        /// </summary>
        static void Resume(Routine routine)
        {
            if (!routine.owner)
                routines.Remove(routine);
            else if (routine.frame < frame && routine.owner.gameObject.activeSelf && (routine.wait -= Time.deltaTime) <= 0.0001f)
                Step(routine);
        }

        static void Step(Routine routine)
        {
            routine.frame = frame;
            if (!routine.body.MoveNext())
                routines.Remove(routine);
            else
                routine.wait = (routine.body.Current as WaitForSeconds)?.seconds ?? 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public const float fixedDeltaTime = 0.02f;
        /// <summary>
        /// This is always the fixed step times the scale, so each frame advances exactly 0.02 s at
        /// scale 1; in Unity deltaTime is the measured length of the frame.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public enum KeyCode { A, D, J, K, L, Space, Escape, KeypadEnter, UpArrow, LeftArrow, RightArrow }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key);
    }

    public static class Application
    {
        /// <summary>
        /// Only sets the flag that the host checks after each line; Unity's Application.Quit closes
        /// the running player.
        /// </summary>
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            if (!Engine.scenes.ContainsKey(sceneName))
                throw new ArgumentException("no scene is registered under the name " + sceneName);
            Engine.pending = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.scene };
    }
}
