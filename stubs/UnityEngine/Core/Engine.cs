// Stand-in for the Unity engine's player loop, and the host's handle on it (stand-in only): the
// host registers scene builders, loads a scene and runs frames of 0.02 s. A frame takes this
// frame's input, runs FixedUpdate and the physics step (while timeScale > 0), Start and Update,
// the animators, coroutines and Invoke calls, then removes destroyed objects and makes a
// requested scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Component> unstarted = new List<Component>();
        static readonly List<Component> built = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        static readonly HashSet<Object> pendingDestroy = new HashSet<Object>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static string pendingScene;
        static int pendingFrame;
        static bool inFrame;
        static AsyncOperation pendingOperation;
        static bool building;

        /// <summary>The name of the scene made last.</summary>
        public static string SceneName { get; private set; }

        /// <summary>How many scenes have been made so far.</summary>
        public static int SceneLoads { get; private set; }

        /// <summary>Set once Application.Quit has run: the host ends the run.</summary>
        public static bool QuitRequested { get; private set; }

        public static void RegisterScene(string name, Action build) { builders[name] = build; }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, runs the scene's builder with no
        /// messages sent, then wakes every active component in creation order.
        /// </summary>
        public static void LoadScene(string name)
        {
            Action build;
            if (!builders.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder is registered for it");
                return;
            }
            foreach (var go in gameObjects.Where(g => g.transform.parentValue == null && !g.keepOnLoad).ToList()) DestroyNow(go);
            Compact();
            SceneName = name;
            SceneLoads++;
            building = true;
            built.Clear();
            try { build(); }
            finally { building = false; }
            foreach (var c in built.ToList())
            {
                if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
            }
            built.Clear();
        }

        /// <summary>Runs one frame of 0.02 s.</summary>
        public static void Frame()
        {
            inFrame = true;
            Input.BeginFrame();
            Time.Advance();
            RunStarts();
            // FixedUpdate and the physics step run exactly once per frame here, while Unity runs
            // them zero or more times a frame to keep pace with its fixed timestep.
            if (Time.timeScale > 0)
            {
                CallAll("FixedUpdate");
                Physics.Step();
            }
            RunStarts();
            // Only FixedUpdate and Update are sent each frame; LateUpdate is never called here,
            // unlike Unity, which calls it after Update and the animation step.
            CallAll("Update");
            Animator.StepAll();
            // Coroutines resume here after the animators step, whereas Unity resumes yield null
            // and WaitForSeconds coroutines before its internal animation update.
            StepCoroutines();
            StepInvokes();
            foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            Compact();
            Input.EndFrame();
            inFrame = false;
            if (pendingScene != null && Time.frameCount >= pendingFrame)
            {
                var name = pendingScene;
                var op = pendingOperation;
                pendingScene = null;
                pendingOperation = null;
                LoadScene(name);
                // isDone is set even when allowSceneActivation is false, unlike Unity, which holds
                // an asynchronous load at progress 0.9 until that flag is set to true.
                if (op != null) op.isDone = true;
            }
        }

        /// <summary>Destroys every object and clears the clock, for a new run in the same process.</summary>
        public static void Reset()
        {
            foreach (var go in gameObjects.Where(g => g.transform.parentValue == null).ToList()) DestroyNow(go);
            gameObjects.Clear();
            components.Clear();
            unstarted.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            SceneName = null;
            QuitRequested = false;
            Time.Reset();
            Debug.Errors.Clear();
        }

        /// <summary>Sends OnApplicationQuit, saves PlayerPrefs and ends the run.</summary>
        internal static void Quit()
        {
            foreach (var c in ActiveComponents<MonoBehaviour>().ToList()) Call(c, "OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        /// <summary>A load happens at the end of the frame; an asynchronous one a frame later.</summary>
        internal static void RequestLoad(string name, AsyncOperation op)
        {
            pendingFrame = Time.frameCount + (inFrame ? 0 : 1) + (op == null ? 0 : 1);
            pendingScene = name;
            pendingOperation = op;
        }

        internal static void Register(GameObject go) { gameObjects.Add(go); }

        internal static void Register(Component c)
        {
            components.Add(c);
            if (building) built.Add(c);
        }

        /// <summary>Live components on active objects, in creation order.</summary>
        public static IEnumerable<T> ActiveComponents<T>() where T : class
        {
            return components.Where(c => !c.destroyed && c.gameObject.activeInHierarchy).OfType<T>().ToList();
        }

        /// <summary>Every live GameObject, active or not, in creation order.</summary>
        public static List<GameObject> GameObjects() { return gameObjects.Where(g => !g.destroyed).ToList(); }

        static void Compact()
        {
            gameObjects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
            unstarted.RemoveAll(c => c.destroyed || c.started);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.Item1.destroyed);
        }

        // ---- messages -------------------------------------------------------------------------

        static MethodInfo FindMethod(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && m == null && t != typeof(Object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            }
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a method of that name, whatever its access; an exception is logged.</summary>
        internal static object InvokeMethod(object target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                Debug.LogError(target + ": no method " + name);
                return null;
            }
            return Invoke(target, m, arg);
        }

        static object Invoke(object target, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        /// <summary>Calls a message method if the component has one; an IEnumerator Start runs as a coroutine.</summary>
        internal static bool Call(Component c, string name, object arg = null)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            var result = Invoke(c, m, arg);
            var routine = result as IEnumerator;
            if (routine != null && c is MonoBehaviour mb) StartCoroutine(mb, routine, name);
            return true;
        }

        /// <summary>Sends a message to every script on an active GameObject, enabled or not.</summary>
        internal static void SendMessage(GameObject go, string name, object arg, bool requireReceiver = true)
        {
            if (go == null || !go.activeInHierarchy) return;
            bool received = false;
            foreach (var c in go.components.ToList())
            {
                if (!c.destroyed && c is MonoBehaviour) received |= Call(c, name, arg);
            }
            if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver on " + go.name);
        }

        static void CallAll(string name)
        {
            foreach (var c in components.ToList())
            {
                if (c.destroyed || !c.started || (c is Behaviour b && !b.enabled) || !c.gameObject.activeInHierarchy) continue;
                Call(c, name);
            }
        }

        // ---- life cycle -----------------------------------------------------------------------

        /// <summary>Awake once, then OnEnable if enabled, unless a scene is being built.</summary>
        internal static void Wake(Component c)
        {
            if (building || c.awoken) return;
            c.awoken = true;
            unstarted.Add(c);
            Call(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            Call(b, b.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            if (building) return;
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) Activate(go.transform);
            else Deactivate(go.transform, true);
        }

        static void Activate(Transform t)
        {
            var go = t.gameObject;
            if (!go.activeSelf) return;
            foreach (var c in go.components.ToList())
            {
                if (c.destroyed || !go.activeInHierarchy) continue;
                if (!c.awoken) Wake(c);
                else if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
            }
            foreach (var child in t.children.ToList()) Activate(child);
        }

        static void Deactivate(Transform t, bool root)
        {
            var go = t.gameObject;
            if (!root && !go.activeSelf) return;
            foreach (var c in go.components.ToList())
            {
                if (c.destroyed || !c.awoken) continue;
                if (c is Behaviour b && b.enabled) Call(c, "OnDisable");
                if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
            }
            foreach (var child in t.children.ToList()) Deactivate(child, false);
        }

        static void RunStarts()
        {
            foreach (var c in unstarted.ToList())
            {
                if (c.destroyed || c.started || (c is Behaviour b && !b.enabled) || !c.gameObject.activeInHierarchy) continue;
                c.started = true;
                Call(c, "Start");
            }
            unstarted.RemoveAll(c => c.destroyed || c.started);
        }

        // ---- destruction ----------------------------------------------------------------------

        internal static void Destroy(Object o)
        {
            if (o != null) pendingDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o == null) return;
            var go = o as GameObject;
            if (go != null)
            {
                var all = new List<Component>();
                Gather(go.transform, all);
                bool active = go.activeInHierarchy;
                foreach (var c in all)
                {
                    if (active && c.awoken && c.gameObject.activeInHierarchy && c is Behaviour b && b.enabled) Call(c, "OnDisable");
                }
                foreach (var c in all)
                {
                    if (c.awoken) Call(c, "OnDestroy");
                }
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                foreach (var c in all)
                {
                    c.destroyed = true;
                    c.gameObject.destroyed = true;
                }
                return;
            }
            var comp = o as Component;
            if (comp != null)
            {
                // A Transform is left in place without a message here; Unity also refuses to
                // destroy it, but logs an error.
                if (comp is Transform) return;
                if (comp.awoken && comp.gameObject.activeInHierarchy && comp is Behaviour b && b.enabled) Call(comp, "OnDisable");
                if (comp.awoken) Call(comp, "OnDestroy");
                comp.gameObject.components.Remove(comp);
            }
            o.destroyed = true;
        }

        static void Gather(Transform t, List<Component> all)
        {
            all.AddRange(t.gameObject.components);
            foreach (var child in t.children) Gather(child, all);
        }

        // ---- coroutines and Invoke ------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = name };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true;
                return;
            }
            var y = c.routine.Current;
            c.waitingOn = y;
            c.waitFrame = Time.frameCount;
            if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
            else if (y is WaitForSecondsRealtime r) c.waitUntil = Time.unscaledTime + r.seconds;
            else if (y is IEnumerator nested && !(y is CustomYieldInstruction)) c.waitingOn = StartCoroutine(c.owner, nested, null);
        }

        static bool Ready(Coroutine c)
        {
            const float eps = 1e-4f;
            if (c.waitingOn is WaitForSeconds) return Time.time >= c.waitUntil - eps;
            if (c.waitingOn is WaitForSecondsRealtime) return Time.unscaledTime >= c.waitUntil - eps;
            if (c.waitingOn is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (c.waitingOn is AsyncOperation op) return op.isDone;
            if (c.waitingOn is Coroutine n) return n.done;
            return Time.frameCount > c.waitFrame;
        }

        static void StepCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if (Ready(c)) Step(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines)
            {
                if (c.owner == (object)owner && which(c)) c.done = true;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string name, float time)
        {
            invokes.Add(Tuple.Create(owner, name, Time.time + time));
        }

        static void StepInvokes()
        {
            foreach (var i in invokes.Where(x => Time.time >= x.Item3 - 1e-4f).ToList())
            {
                invokes.Remove(i);
                if (!i.Item1.destroyed) InvokeMethod(i.Item1, i.Item2, null);
            }
        }
    }
}
