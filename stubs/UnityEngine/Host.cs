// Stand-in for the Unity engine: the frame loop, time, input, quitting and scene loading. The host
// program registers the code that builds each scene, sets the input and calls Host.Frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();

        /// <summary>
        /// Keeps an object out of the scene: it is neither started, updated nor found, and
        /// Instantiate puts an active copy of it into the scene.
        /// </summary>
        public static void Prefab(GameObject prefab)
        {
            foreach (GameObject o in prefab.Hierarchy())
            {
                objects.Remove(o);
            }
        }

        /// <summary>
        /// Start on scripts not yet started, physics, Update, then the frame's Destroys and scene
        /// loads. Keys are down for this frame only.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            Physics.Step(deltaTime);
            foreach (MonoBehaviour script in Scripts().Where(s => s.started))
            {
                Call(script, "Update");
            }
            destroying.ForEach(o => o.Remove());
            destroying.Clear();
            SceneManagement.SceneManager.LoadPending();
            Input.keysDown.Clear();
        }

        internal static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(script, message, argument);
            }
        }

        private static List<MonoBehaviour> Scripts()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();
        }

        /// <summary>
        /// An exception in a script is printed and the frame goes on, as in the engine's console.
        /// </summary>
        private static void Call(MonoBehaviour script, string method, params object[] arguments)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                info?.Invoke(script, arguments);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape,
        Menu
    }

    /// <summary>
    /// Answers what the host set for this frame.
    /// </summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Application
    {
        public static bool quitting { get; private set; }

        public static void Quit()
        {
            quitting = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        /// <summary>
        /// In place of scene files, the code that builds each scene, under the scene's name.
        /// </summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        private static readonly List<(string, LoadSceneMode)> pending = new List<(string, LoadSceneMode)>();

        /// <summary>
        /// The load happens at the end of the frame; Single first destroys every object in the
        /// scene.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            pending.Add((sceneName, mode));
        }

        internal static void LoadPending()
        {
            List<(string, LoadSceneMode)> loads = pending.ToList();
            pending.Clear();
            foreach ((string name, LoadSceneMode mode) in loads)
            {
                if (mode == LoadSceneMode.Single)
                {
                    Host.objects.ToList().ForEach(o => o.Remove());
                }
                scenes[name]();
            }
        }
    }
}
