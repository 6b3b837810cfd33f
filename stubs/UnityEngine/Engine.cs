// Stand-in for the Unity engine (see README.md): the frame loop that a host runs, time, input,
// randomness, logging, scenes and the event system. The pointer, buttons and axes are set by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The host's side: runs frames and resets the scene.</summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float resumeAt;
            public bool stopped;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static int frameCount;

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        internal static void StopRoutines(Predicate<Routine> match)
        {
            foreach (Routine r in routines.Where(r => match(r))) r.stopped = true;
            routines.RemoveAll(match);
        }

        static void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                StopRoutines(x => x == r);
                return;
            }
            r.frame = frameCount;
            r.resumeAt = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        static List<MonoBehaviour> LiveScripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(mb => mb.awoken && !mb.destroyed).ToList();

        /// <summary>
        /// One frame of that many unscaled seconds: Starts, Updates, coroutines, LateUpdates, sounds,
        /// then the destroys.
        /// </summary>
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.Advance(seconds);
            Input.NextFrame();
            foreach (MonoBehaviour mb in LiveScripts().Where(mb => !mb.started))
            {
                mb.started = true;
                mb.Call("Start");
            }
            foreach (MonoBehaviour mb in LiveScripts().Where(mb => mb.started)) mb.Call("Update");
            foreach (Routine r in routines.ToList())
            {
                if (!r.stopped && !r.owner.destroyed && r.owner.gameObject.activeInHierarchy && r.frame < frameCount && Time.time >= r.resumeAt) Step(r);
            }
            foreach (MonoBehaviour mb in LiveScripts().Where(mb => mb.started)) mb.Call("LateUpdate");
            foreach (AudioSource source in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<AudioSource>())) source.Advance(seconds);
            DestroyPending();
        }

        static void DestroyPending()
        {
            while (pendingDestroys.Count > 0)
            {
                Object o = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c && !c.destroyed) DestroyNow(c);
                else o.destroyed = true;
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToList()) DestroyNow(c);
            go.transform.SetParent(null);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void DestroyNow(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopRoutines(r => r.owner == (object)mb);
                if (mb.awoken) mb.Call("OnDestroy");
            }
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        /// <summary>Destroys the whole scene at once and sets time, input and scenes back.</summary>
        public static void Reset()
        {
            pendingDestroys.AddRange(objects);
            DestroyPending();
            routines.Clear();
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.loaded.Clear();
            Application.Reset();
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale = 1;

        internal static void Advance(float seconds)
        {
            unscaledTime += seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = 0;
            timeScale = 1;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], pressed = new bool[3], up = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonUp(int button) => up[button];
        /// <summary>
        /// An axis that was never set reads 0 in this stub, whereas Unity throws an
        /// ArgumentException for an axis not defined in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        // The host's setters: a button's release shows as Up in the next frame.
        public static void SetMousePosition(float x, float y) => mousePosition = new Vector3(x, y, 0);
        public static void SetMouseButton(int button, bool isPressed) => pressed[button] = isPressed;
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void NextFrame()
        {
            for (int b = 0; b < held.Length; b++)
            {
                up[b] = !pressed[b] && held[b];
                held[b] = pressed[b];
            }
        }

        internal static void Reset()
        {
            foreach (bool[] buttons in new[] { held, pressed, up }) Array.Clear(buttons);
            axes.Clear();
            mousePosition = new Vector3(0, 0, 0);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>Leaves out max.</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);

        /// <summary>
        /// Unity's float Range can return max; here NextDouble stays below 1, so max is never
        /// returned.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// Draws nothing in this stub; Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }

    public static class Application
    {
        /// <summary>Raised by Quit; the host ends the program.</summary>
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting in this stub; a Unity build also closes the application.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        internal static void Reset() => quitting = null;
    }

    public class AsyncOperation
    {
        /// <summary>
        /// Always true in this stub, because loading is instant; in Unity it becomes true only once
        /// the load finishes.
        /// </summary>
        public bool isDone => true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public bool isLoaded;
    }

    /// <summary>Scenes are art and are not written here: loading one records its name and is done at once.</summary>
    public static class SceneManager
    {
        internal static readonly List<string> loaded = new List<string>();

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            loaded.Add(sceneName);
            return new AsyncOperation();
        }

        public static Scene GetSceneByName(string sceneName) => new Scene { isLoaded = loaded.Contains(sceneName) };
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>No UI is drawn, so the pointer is never over it.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        void Awake() => current = this;

        /// <summary>
        /// Always false in this stub; Unity reports whether the pointer is over a UI object hit by
        /// the event system's raycasters.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
    }
}
