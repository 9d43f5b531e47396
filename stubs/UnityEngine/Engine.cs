// Stand-in for the Unity engine: the frame loop, time, input, scenes and resources, driven by a
// host program. Not the engine; just enough of it for the game's scripts to run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public Action action;
            public float when;
        }

        public const float frameTime = 1f / 30;
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        static List<Object> dying = new List<Object>();
        static string nextScene;
        static bool loading;

        /// <summary>Builds a scene by name; false when the host has no such scene.</summary>
        public static Func<string, bool> sceneBuilder = name => false;

        internal static IEnumerable<GameObject> live()
        {
            return objects.Where(g => g.inScene && g.activeInHierarchy).ToList();
        }

        static IEnumerable<MonoBehaviour> behaviours()
        {
            return live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.awoken).ToList();
        }

        // Awake for each behaviour of an active object in the scene that has not woken yet.
        internal static void wake(GameObject go)
        {
            if (loading || !go.inScene || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    behaviour.send("Awake");
                }
            }
            foreach (Transform child in go.transform)
            {
                wake(child.gameObject);
            }
        }

        internal static void schedule(Action action, float seconds, MonoBehaviour owner = null)
        {
            routines.Add(new Routine { owner = owner, action = action, when = Time.time + seconds });
        }

        // A coroutine runs to its first yield at once.
        internal static void startCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            resume(routine);
        }

        static void resume(Routine routine)
        {
            try
            {
                if (!routine.steps.MoveNext())
                {
                    routines.Remove(routine);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                routines.Remove(routine);
                return;
            }
            // Any yielded value but WaitForSeconds, another coroutine included, resumes next
            // frame, while Unity waits for a nested coroutine to finish.
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.when = Time.time + (wait == null ? 0 : wait.seconds);
        }

        internal static void destroyAtEndOfFrame(Object obj)
        {
            dying.Add(obj);
        }

        /// <summary>Runs one frame: Start, Update, physics, Invoke and coroutines, then destruction and scene loads.</summary>
        public static void frame()
        {
            // deltaTime is a fixed 1/30 s times timeScale, not a measured frame time as in Unity.
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.send("Start");
            }
            // Only Start and Update are sent each frame, so LateUpdate and FixedUpdate, which
            // Unity also calls, never run here.
            foreach (MonoBehaviour behaviour in behaviours())
            {
                behaviour.send("Update");
            }
            // Physics steps once per frame after Update, whereas Unity steps it at fixed intervals
            // before Update.
            foreach (Rigidbody2D body in live().SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
            {
                body.step(Time.deltaTime);
            }
            // A routine whose owner is inactive waits until the owner is active again, whereas
            // Unity stops a deactivated object's coroutines.
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner is not null && routine.owner.gone)
                {
                    routines.Remove(routine);
                }
                else if (Time.time >= routine.when && (routine.owner is null || routine.owner.gameObject.activeInHierarchy))
                {
                    if (routine.action != null)
                    {
                        routines.Remove(routine);
                        routine.action();
                    }
                    else
                    {
                        resume(routine);
                    }
                }
            }
            Input.clear();
            endFrame();
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void run(float seconds)
        {
            for (float t = 0; t < seconds; t += frameTime)
            {
                frame();
            }
        }

        static void endFrame()
        {
            while (dying.Count > 0)
            {
                List<Object> now = dying.ToList();
                dying.Clear();
                foreach (Object obj in now.Where(o => !o.gone))
                {
                    kill(obj);
                }
            }
            if (nextScene != null)
            {
                string name = nextScene;
                nextScene = null;
                foreach (GameObject go in objects.Where(g => g.inScene && g.transform.parent is null && !g.dontDestroy).ToList())
                {
                    kill(go);
                }
                Application.loadedLevelName = name;
                loading = true;
                if (!sceneBuilder(name))
                {
                    Debug.Log("Scene \"" + name + "\" is not in this project: an empty scene is loaded");
                }
                loading = false;
                foreach (GameObject go in objects.Where(g => g.inScene && g.transform.parent is null).ToList())
                {
                    wake(go);
                }
            }
        }

        static void kill(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go is null)
            {
                // A destroyed component gets no OnDestroy here, unlike a MonoBehaviour destroyed
                // in Unity.
                Component component = (Component)obj;
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            foreach (Transform child in go.transform)
            {
                kill(child.gameObject);
            }
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().Where(b => b.awoken))
            {
                behaviour.send("OnDestroy");
            }
            go.transform.parent?.children.Remove(go.transform);
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static void loadScene(string name)
        {
            nextScene = name;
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

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    /// <summary>The host feeds a frame's touches and clicks; they last that frame.</summary>
    public static class Input
    {
        static List<Touch> touches = new List<Touch>();
        static bool clicked;

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 can report a press here, and other buttons give false, unlike Unity.
            return button == 0 && clicked;
        }

        public static void feed(Touch touch)
        {
            touches.Add(touch);
        }

        public static void click()
        {
            clicked = true;
        }

        internal static void clear()
        {
            touches.Clear();
            clicked = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This is fixed at 800 here, while Unity gives the real screen width.
        /// </summary>
        public static int width = 800;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// This is always false here, while Unity gives true inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "smashy");

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    /// <summary>
    /// The game's art is missing: each resource is a blank placeholder file under Resources/ that
    /// names the components its blank object carries.
    /// </summary>
    public static class Resources
    {
        static Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
        static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            if (!loaded.ContainsKey(path))
            {
                string file = Path.Combine(folder, path + ".txt");
                if (!File.Exists(file))
                {
                    return null;
                }
                Type[] types = File.ReadAllText(file).Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(n => typeof(Object).Assembly.GetType("UnityEngine." + n)).ToArray();
                GameObject asset = new GameObject(Path.GetFileName(path)) { asset = true };
                foreach (Type type in types)
                {
                    asset.AddComponent(type);
                }
                loaded[path] = asset;
            }
            return loaded[path];
        }

        public static Object Load(string path, Type type)
        {
            // The type is ignored here, while Unity returns null when the asset is not of that
            // type.
            return Load(path);
        }

        public static Object[] LoadAll(string path)
        {
            return Directory.GetFiles(Path.Combine(folder, path), "*.txt").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal).Select(n => Load(path + "/" + n)).ToArray();
        }
    }

    public static class LayerMask
    {
        static string[] layers = { "Default", "UI" };

        public static int NameToLayer(string layerName)
        {
            // Only two layers exist here, so "UI" gives 1, where Unity's built-in UI layer is 5,
            // and unknown names give -1 as in Unity.
            return Array.IndexOf(layers, layerName);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene changes at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.loadScene(sceneName);
        }
    }
}
