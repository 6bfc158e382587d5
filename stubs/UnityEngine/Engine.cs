// Stand-in for the Unity engine's player loop, the host program these scripts are written for.
// The start registers a scene builder and runs frames; this class does the engine's part in
// between: the life cycle (Awake, OnEnable, Start, Update), invokes in scaled time, scene loads at
// the end of a frame, input, and the console line for each exception a script throws.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frame = 1f / 30;

        /// <summary>Builds a scene's objects by build index; the start registers it.</summary>
        public static Action<int> sceneBuilder;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static int exceptions;
        public static bool quit;

        internal static bool building;
        internal static float time, levelTime, timeScale = 1;
        internal static int activeScene = -1;
        internal static int pendingScene = -1;
        internal static AsyncOperation pendingAsync;

        class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public Action action;
            public float due, repeat;
            public bool dead;
        }
        static readonly List<Timer> timers = new List<Timer>();
        static List<Action> posted = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Forgets every object, timer, setting and service state, as a new launch does.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
                go.destroyNow();
            objects.Clear();
            timers.Clear();
            posted.Clear();
            time = levelTime = 0;
            timeScale = 1;
            activeScene = pendingScene = -1;
            pendingAsync = null;
            exceptions = 0;
            quit = false;
            Input.reset();
            PlayerPrefs.reset();
            Random.reset();
            Prime31.GoogleIAB.reset();
            Prime31.PlayGameServices.reset();
            GoogleMobileAds.Api.RewardBasedVideoAd.reset();
        }

        /// <summary>Loads a scene at once, as the engine does with the first scene.</summary>
        public static void Load(int index)
        {
            pendingScene = -1;
            pendingAsync = null;
            foreach (var go in objects.ToArray())
                if (!go.transform.root.gameObject.keep)
                    go.destroyNow();
            activeScene = index;
            levelTime = 0;
            int first = objects.Count;
            building = true;
            try { sceneBuilder(index); }
            finally { building = false; }
            foreach (var go in objects.GetRange(first, objects.Count - first))
                if (go.activeInHierarchy)
                    go.wake(false);
        }

        /// <summary>Runs one frame of 1/30 s, scaled by Time.timeScale.</summary>
        public static void Frame()
        {
            Input.next();
            time += Time.deltaTime;
            levelTime += Time.deltaTime;
            var calls = posted;
            posted = new List<Action>();
            foreach (var a in calls)
                guard(a.Target, a.Method.Name, () => a());
            var live = behaviours();
            foreach (var b in live)
                if (b.isActiveAndEnabled && !b.started)
                {
                    b.started = true;
                    call(b, "Start");
                }
            foreach (var b in live)
                if (b.started && b.isActiveAndEnabled)
                    call(b, "Update");
            runTimers();
            if (pendingScene >= 0)
                Load(pendingScene);
            else if (pendingAsync != null && pendingAsync.allowSceneActivation)
                Load(pendingAsync.scene);
        }

        /// <summary>The key goes down in the next frame and up in the one after.</summary>
        public static void Key(KeyCode key) => Input.press(key);

        /// <summary>Calls a script's method as a button, an event or the engine would: an exception is logged, not thrown.</summary>
        public static void Call(object target, MethodInfo method, params object[] args) =>
            guard(target, method.Name, () => method.Invoke(target, args));

        internal static void post(Action action) => posted.Add(action);

        internal static void call(MonoBehaviour b, string name)
        {
            var m = find(b.GetType(), name);
            if (m != null)
                Call(b, m);
        }

        static MethodInfo find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            return m;
        }

        static void guard(object target, string method, Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                exceptions++;
                Console.WriteLine(e.GetType().Name + ": " + e.Message + " in " + target?.GetType().Name + "." + method + "\n" + e.StackTrace);
            }
        }

        static List<MonoBehaviour> behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects)
                foreach (var c in go.components)
                    if (c is MonoBehaviour b)
                        list.Add(b);
            return list;
        }

        internal static void invoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            if (find(owner.GetType(), method) == null)
                Debug.Log("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
            else
                timers.Add(new Timer { owner = owner, method = method, due = time + delay, repeat = repeat });
        }

        internal static void destroyLater(Object target, float delay) =>
            timers.Add(new Timer { action = () => target.destroyNow(), due = time + delay });

        internal static void cancel(MonoBehaviour owner, string method)
        {
            foreach (var t in timers)
                if (t.owner == owner && (method == null || t.method == method))
                    t.dead = true;
        }

        static void runTimers()
        {
            while (true)
            {
                Timer next = null;
                foreach (var t in timers)
                    if (!t.dead && t.due <= time && (next == null || t.due < next.due))
                        next = t;
                if (next == null)
                    break;
                if (next.repeat > 0)
                    next.due += next.repeat;
                else
                    next.dead = true;
                if (next.action != null)
                    next.action();
                else if (next.owner)
                    call(next.owner, next.method);
                else
                    next.dead = true;
            }
            timers.RemoveAll(t => t.dead);
        }
    }
}
