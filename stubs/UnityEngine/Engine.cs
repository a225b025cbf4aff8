// Stand-in for Unity's player loop and its statics (Time, Screen, Input, Debug), coroutine waits and
// SceneManager. EngineLoop is the stand-in's own driver: the host (the example or a test) calls Step
// for each frame. Each frame: Start then Update on active behaviours, due coroutines, tweens,
// end-of-frame coroutines, then the destroys and the scene load that the frame asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Step reads and changes the shared lists and the Time, Input and SceneManager statics, and
    /// Reset clears them for a fresh run. Destroy and scene loads only queue work, and Flush
    /// applies it after the frame's callbacks.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.now += Time.deltaTime;
            foreach (MonoBehaviour b in Objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()))
            {
                if (b.destroyed || !b.enabled || !b.go.activeInHierarchy) continue;
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
                Call(b, "Update");
            }
            foreach (Coroutine c in Coroutines.ToArray())
                if (!c.endOfFrame && c.frame < Time.frameCount && Time.now >= c.wakeAt - 1e-6) Resume(c);
            DG.Tweening.DOTween.Update(Time.deltaTime);
            foreach (Coroutine c in Coroutines.ToArray())
                if (c.endOfFrame && c.frame <= Time.frameCount) Resume(c);
            Input.keys.Clear();
            Flush();
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Step();
        }

        /// <summary>Destroys everything and starts the clock, PlayerPrefs and Random afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Objects.ToArray()) DestroyNow(g);
            Coroutines.Clear();
            destroyQueue.Clear();
            DG.Tweening.DOTween.Clear();
            SceneManager.Clear();
            Time.now = 0;
            Time.frameCount = 0;
            Random.InitState(0);
            PlayerPrefs.Open(null);
        }

        internal static void QueueDestroy(GameObject go) => destroyQueue.Add(go);

        static void Flush()
        {
            while (destroyQueue.Count > 0)
            {
                GameObject go = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(go);
            }
            SceneManager.LoadPending();
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (Component c in tree.SelectMany(g => g.components).Where(c => c.awoken).ToArray()) Call(c, "OnDestroy");
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                Objects.Remove(g);
            }
            go.transform.parentTransform?.children.Remove(go.transform);
            Coroutines.RemoveAll(c => c.owner.destroyed);
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform t in go.transform.children) Collect(t.go, tree);
        }

        /// <summary>Awake for the components of every active object in the tree that has not had it.</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy || go.isAsset) return;
            foreach (Component c in go.components.ToArray()) Awake(c);
            foreach (Transform t in go.transform.children.ToArray()) AwakeTree(t.go);
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Call(c, "Awake");
        }

        /// <summary>Calls a message method, public or not, as Unity does; an exception is logged.</summary>
        static void Call(Component c, string message)
        {
            Type type = c.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = m;
            }
            Guard(() => m?.Invoke(c, null));
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
        }

        internal static void Resume(Coroutine c)
        {
            bool more = false;
            Guard(() => more = !c.owner.destroyed && c.routine.MoveNext());
            if (!more)
            {
                Coroutines.Remove(c);
                return;
            }
            object wait = c.routine.Current;
            c.frame = Time.frameCount;
            c.endOfFrame = wait is WaitForEndOfFrame;
            c.wakeAt = Time.now + (wait is WaitForSeconds w ? w.seconds : 0);
        }
    }

    public static class Time
    {
        internal static double now;
        internal static int frameCount;
        /// <summary>Fixed: every frame lasts 0.02 s.</summary>
        public static float deltaTime => 0.02f;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed to portrait; Unity reports the actual screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum KeyCode { Space = 32 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>Holds the key down for the next frame.</summary>
        public static void PressKey(KeyCode key) => keys.Add(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class AsyncOperation
    {
        internal string scene;
        internal bool allow = true;
        /// <summary>Loading is instant here, so it stands at 0.9, where Unity holds a load that may not activate.</summary>
        public float progress => 0.9f;
        public bool allowSceneActivation { get => allow; set => allow = value; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static string active = "";
        /// <summary>The build settings: scene names by build index (set by the host).</summary>
        public static string[] BuildScenes = new string[0];
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        /// <summary>The load happens at the end of the frame in which activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { scene = sceneName };
            loads.Add(op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(BuildScenes[sceneBuildIndex]);

        internal static void Clear()
        {
            sceneLoaded = null;
            loads.Clear();
            active = "";
        }

        internal static void LoadPending()
        {
            // Only the first load allowed to activate runs each frame, and a held load does not
            // stop later ones, whereas Unity keeps later loads waiting behind one whose
            // allowSceneActivation is false.
            AsyncOperation op = loads.FirstOrDefault(l => l.allow);
            if (op == null) return;
            loads.Remove(op);
            foreach (GameObject g in EngineLoop.Objects.Where(g => g.transform.parent == null && g.scene != DontDestroyScene).ToArray())
                EngineLoop.DestroyNow(g);
            // No scene content is loaded. Root objects outside DontDestroyOnLoad are destroyed and
            // only the active name changes, whereas Unity builds the scene's objects before
            // sceneLoaded.
            active = op.scene;
            EngineLoop.Guard(() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single));
        }
    }
}
