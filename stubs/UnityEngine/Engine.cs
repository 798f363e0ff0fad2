// Stand-in for Unity's engine: the player loop that the host drives (scenes, lifecycle, frames),
// Time and SceneManager. Not Unity's code; the host program plays the Unity Player's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the engine: register scenes, run frames, mark prefabs as assets.
    /// </summary>
    public static class Engine
    {
        public const float FixedStep = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static int frame, phase;
        static int pendingScene = -1;
        static bool building;

        public static int SceneIndex { get; private set; } = -1;
        public static bool Quit { get; internal set; }

        public static void AddScene(int index, string name, Action build)
        {
            scenes[index] = new KeyValuePair<string, Action>(name, build);
        }

        internal static void Load(int index)
        {
            if (!scenes.ContainsKey(index)) throw new ArgumentException("Scene " + index + " is not registered");
            pendingScene = index;
        }

        internal static void Load(string name)
        {
            Load(scenes.First(s => s.Value.Key == name).Key);
        }

        /// <summary>
        /// Marks a prefab and its children as an asset: no lifecycle, not found by Find.
        /// </summary>
        public static GameObject MakeAsset(GameObject prefab)
        {
            prefab.asset = true;
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children) MakeAsset(child.gameObject);
            return prefab;
        }

        /// <summary>
        /// The live objects in the order they were made.
        /// </summary>
        public static IEnumerable<GameObject> Live()
        {
            return objects.Where(g => !g.destroyed).ToList();
        }

        /// <summary>
        /// Runs frames for the given seconds (at least one frame), or until Quit.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FixedStep)) && !Quit; i++) Step();
        }

        /// <summary>
        /// One frame: scene load, Start, Update, physics, coroutines, tweens, OnGUI, end of frame, destroys.
        /// </summary>
        public static void Step()
        {
            frame++;
            Time.deltaTime = FixedStep * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FixedStep;
            if (pendingScene >= 0) LoadPending();
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started))
            {
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started)) Call(mb, "Update");
            foreach (GameObject go in Live().Where(g => g.activeInHierarchy))
                foreach (Rigidbody2D body in go.components.OfType<Rigidbody2D>()) body.Simulate(Time.deltaTime);
            foreach (Coroutine c in coroutines.ToList()) if (c.Ready(false)) c.Advance();
            DG.Tweening.DOTween.Step(Time.deltaTime);
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started)) Call(mb, "OnGUI");
            phase++;
            foreach (Coroutine c in coroutines.ToList()) if (c.Ready(true)) c.Advance();
            phase++;
            coroutines.RemoveAll(c => c.done);
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            Input.EndFrame();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Live().Where(g => g.activeInHierarchy && !toDestroy.Contains(g))
                .SelectMany(g => g.components.OfType<MonoBehaviour>().Where(b => b.enabled && b.awoken)).ToList();
        }

        static void LoadPending()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.keep)) DestroyNow(go);
            int first = objects.Count;
            building = true;
            try { scenes[index].Value(); }
            finally { building = false; }
            SceneIndex = index;
            Console.WriteLine("SceneManager: scene " + index + " loaded");
            foreach (GameObject go in objects.Skip(first).Where(g => g.transform.parent == null).ToList()) Activate(go);
        }

        /// <summary>
        /// Awake (first time) and OnEnable for the active behaviours at and below the object.
        /// </summary>
        internal static void Activate(GameObject go)
        {
            if (building || go.asset || go.destroyed || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (building || mb.gameObject.asset) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled) Call(mb, "OnEnable");
        }

        internal static void StopCoroutinesBelow(GameObject go)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner && IsBelow(c.owner.gameObject, go)) c.done = true;
        }

        static bool IsBelow(GameObject go, GameObject top)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.gameObject == top) return true;
            return false;
        }

        /// <summary>
        /// Calls a message method of the behaviour, private ones too, the most derived first.
        /// </summary>
        internal static void Call(MonoBehaviour mb, string name)
        {
            if (mb.destroyed) return;
            string key = mb.GetType().FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = mb.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(mb, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        /// <summary>
        /// As in Unity, an exception in a script is logged and the frame goes on.
        /// </summary>
        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            StopCoroutinesBelow(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            go.transform.parentTransform = null;
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>
        /// Destroys every object and clears the engine's state, as a fresh start of the player.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in Live().Where(g => g.transform.parent == null)) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            scenes.Clear();
            pendingScene = -1;
            SceneIndex = -1;
            Quit = false;
            Time.timeScale = 1f;
            PlayerPrefs.DeleteAll();
            DG.Tweening.DOTween.KillAll();
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float time;
        public static float unscaledTime;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads take effect on the next frame: everything not kept by DontDestroyOnLoad goes, then the scene is built.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.Load(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Engine.Load(sceneName); }
    }
}
