// Stand-in for the Unity engine, not the engine's own code: the frame loop with the lifecycle,
// coroutines, time, key input and scene loading, and the driver that the host and the tests use
// to run it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in's own driver, not an engine API: the host's build list, one frame, a number of
    /// seconds of frames, and a reset of all state for the tests.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>
        /// The build list: each scene's name, in build order, with the host's code that builds it.
        /// </summary>
        public static readonly List<(string name, Action build)> Scenes = new List<(string name, Action build)>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static Scene activeScene;
        internal static double time;

        static readonly List<Behaviour> woken = new List<Behaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static bool building, inFrame;
        static string pendingScene;
        static int frame;

        /// <summary>
        /// Callbacks of the scripts that threw since the last reset.
        /// </summary>
        public static int Errors { get; private set; }

        public static bool Quitting { get; internal set; }

        /// <summary>
        /// Every object that exists, active or not, in the order it was made.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// Holds the key down during the frame whose input calls this.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        /// <summary>
        /// Runs one frame: Start, the input, Start for what it woke, Update, coroutines, then a scene
        /// load and destroys.
        /// </summary>
        public static void Frame(Action input = null)
        {
            inFrame = true;
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            StartAll();
            if (input != null)
            {
                Guard(input);
            }
            StartAll();
            for (int i = 0; i < woken.Count; i++)
            {
                if (woken[i] is MonoBehaviour behaviour && behaviour.started && Runs(behaviour))
                {
                    behaviour.Call("Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (routines.Contains(routine) && frame > routine.frame && time >= routine.until - 1e-9)
                {
                    Step(routine);
                }
            }
            keys.Clear();
            inFrame = false;
            while (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
            foreach (GameObject gameObject in destroyQueue.ToArray())
            {
                DestroyNow(gameObject);
            }
            destroyQueue.Clear();
            Purge();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !Quitting; i--)
            {
                Frame();
            }
        }

        public static void Reset()
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                DestroyNow(gameObject);
            }
            Purge();
            destroyQueue.Clear();
            keys.Clear();
            pendingScene = null;
            activeScene = default;
            time = 0;
            frame = 0;
            inFrame = building = false;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            Errors = 0;
            Quitting = false;
        }

        /// <summary>
        /// At the end of the frame, or at once when no frame runs.
        /// </summary>
        internal static void Load(string name)
        {
            if (inFrame)
            {
                pendingScene = name;
                return;
            }
            int index = Scenes.FindIndex(scene => scene.name == name);
            if (index < 0)
            {
                Debug.Log("Scene '" + name + "' is not in the build list");
                return;
            }
            foreach (GameObject gameObject in objects.ToArray())
            {
                Transform root = gameObject.transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }
                if (!root.gameObject.kept)
                {
                    DestroyNow(gameObject);
                }
            }
            Purge();
            activeScene = new Scene(name, index);
            building = true;
            try
            {
                Scenes[index].build();
            }
            finally
            {
                building = false;
            }
            WakeAll();
        }

        /// <summary>
        /// Wakes, in the order they were added, the behaviours of active objects that have not woken.
        /// Waits while a scene is being built.
        /// </summary>
        internal static void WakeAll()
        {
            for (int i = 0; i < behaviours.Count && !building; i++)
            {
                Behaviour behaviour = behaviours[i];
                if (!behaviour.awoken && !behaviour.dead && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    woken.Add(behaviour);
                    behaviour.Wake();
                }
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopRoutines()
        {
            routines.RemoveAll(routine => !routine.owner.gameObject.activeInHierarchy);
        }

        /// <summary>
        /// What a script's callback throws is written to standard error and counted; the frame goes on.
        /// </summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Errors++;
                Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
            }
        }

        /// <summary>
        /// Runs Start, in the order they woke, for the behaviours that have not started. This runs
        /// before the frame's input too, so that a scene loaded at the end of the last frame has
        /// started when the input reaches it, as in the engine.
        /// </summary>
        static void StartAll()
        {
            for (int i = 0; i < woken.Count; i++)
            {
                if (woken[i] is MonoBehaviour behaviour && !behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
        }

        static bool Runs(Behaviour behaviour)
        {
            return behaviour.enabled && !behaviour.dead && behaviour.gameObject.activeInHierarchy;
        }

        static void Step(Routine routine)
        {
            bool more = false;
            Guard(() => more = routine.body.MoveNext());
            routine.frame = frame;
            routine.until = more && routine.body.Current is WaitForSeconds wait ? time + wait.seconds : 0;
            if (!more)
            {
                routines.Remove(routine);
            }
        }

        static void DestroyNow(GameObject gameObject)
        {
            if (gameObject.destroyed)
            {
                return;
            }
            gameObject.destroyed = true;
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            gameObject.transform.SetParent(null);
        }

        static void Purge()
        {
            objects.RemoveAll(gameObject => gameObject.destroyed);
            behaviours.RemoveAll(behaviour => behaviour.dead);
            woken.RemoveAll(behaviour => behaviour.dead);
            routines.RemoveAll(routine => routine.owner.dead);
        }

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get; internal set; }

        public static float time => (float)Engine.time;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }
    }

    /// <summary>
    /// Counts scaled time.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; }

        public int buildIndex { get; }

        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return Engine.activeScene;
        }

        /// <summary>
        /// Every object not kept by DontDestroyOnLoad is destroyed and the host builds the scene.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.Load(sceneName);
        }
    }
}
