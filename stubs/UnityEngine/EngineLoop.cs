// Stand-in only (not Unity API): the frame loop the host and the tests drive, and the registry of live objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<Component> s_Components = new List<Component>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> s_DestroyQueue = new List<(Object, float)>();
        static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        internal static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();

        /// <summary>Physics 2D stand-in hooks here; runs once a fixed step after FixedUpdate (Time.deltaTime is the fixed step).</summary>
        public static event Action PhysicsStep;
        /// <summary>Tweens, Spine, Animation and the like hook here; runs once a frame after Update and the coroutines.</summary>
        public static event Action FrameUpdate;
        /// <summary>Other stand-ins clear their static state here when Reset() runs.</summary>
        internal static event Action Resetting;

        /// <summary>Set by Application.Quit; the host's loop ends.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Live components (of live GameObjects) in creation order.</summary>
        public static IEnumerable<Component> AllComponents => s_Components.Where(c => !c.m_Destroyed && !c.m_GameObject.IsInPrefabAsset).ToArray();

        /// <summary>A prefab asset: a GameObject outside the scene (never awake, updated or found) whose Instantiate clones are live scene objects.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name) { m_IsPrefabAsset = true };

        // ---------- registry ----------
        internal static void Register(GameObject go) => s_GameObjects.Add(go);
        internal static void Register(Component c)
        {
            s_Components.Add(c);
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
        }
        internal static void Unregister(Component c)
        {
            s_Components.Remove(c);
            if (c is MonoBehaviour mb) s_Behaviours.Remove(mb);
        }
        internal static int RootIndex(Transform t)
        {
            int i = 0;
            foreach (GameObject go in s_GameObjects)
            {
                if (go.m_Destroyed || go.m_Transform.m_Parent != null) continue;
                if (go.m_Transform == t) return i;
                i++;
            }
            return 0;
        }

        // ---------- destruction ----------
        internal static void QueueDestroy(Object obj, float delay) => s_DestroyQueue.Add((obj, Time.time + Math.Max(0f, delay)));

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed || obj.m_Destroying) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject '" + t.name + "' instead.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                case ScriptableObject so:
                    so.SendMessageByName("OnDisable");
                    so.SendMessageByName("OnDestroy");
                    so.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            var tree = new List<GameObject>();
            CollectTree(go.m_Transform, tree);
            foreach (GameObject g in tree) g.m_Destroying = true;
            // OnDisable for the whole tree first, then OnDestroy, as Unity does
            foreach (GameObject g in tree)
                if (g.activeInHierarchy) g.SendDeactivated();
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        StopCoroutines(mb, r => true);
                        if (mb.m_Awoken && !mb.m_Destroyed) mb.Send(mb.m_Messages.OnDestroy);
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                    Unregister(c);
                }
                g.m_Destroyed = true;
                s_GameObjects.Remove(g);
            }
            go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
        }

        static void CollectTree(Transform t, List<GameObject> list)
        {
            list.Add(t.m_GameObject);
            foreach (Transform c in t.m_Children.ToArray()) CollectTree(c, list);
        }

        static void DestroyComponent(Component c)
        {
            c.m_Destroying = true;
            if (c is MonoBehaviour mb)
            {
                mb.DisableIfNeeded();
                StopCoroutines(mb, r => true);
                if (mb.m_Awoken && !mb.m_Destroyed) mb.Send(mb.m_Messages.OnDestroy);
            }
            c.m_Destroyed = true;
            c.m_GameObject?.m_Components.Remove(c);
            Unregister(c);
        }

        static void ProcessDestroyQueue()
        {
            if (s_DestroyQueue.Count == 0) return;
            var due = s_DestroyQueue.Where(e => e.time <= Time.time).ToArray();
            s_DestroyQueue.RemoveAll(e => e.time <= Time.time);
            foreach (var e in due) DestroyNow(e.obj);
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            co.Advance();
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null || co.m_Done) return;
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (ReferenceEquals(co.m_Owner, owner) && match(co)) StopCoroutine(co);
        }

        static void RunCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed) { StopCoroutine(co); continue; }
                if (ready(co)) co.Advance();
            }
        }

        internal static void AddOperation(AsyncOperation op) => s_Operations.Add(op);

        static void PollOperations()
        {
            foreach (AsyncOperation op in s_Operations.ToArray())
            {
                if (!op.PollDone()) continue;
                s_Operations.Remove(op);
                op.SetDone();
            }
        }

        // ---------- the frame ----------
        /// <summary>One frame: Start, fixed steps (FixedUpdate, PhysicsStep, WaitForFixedUpdate), Update, coroutines, FrameUpdate, LateUpdate, end of frame, destruction.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.s_FrameCount++;
            Time.s_Realtime += deltaTime;
            // Time.deltaTime is the raw step times the time scale with no upper limit, unlike
            // Unity, which caps it at Time.maximumDeltaTime, so a 2-second step here counts as a
            // full 2 seconds.
            Time.s_DeltaTime = deltaTime * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;
            Input.BeginFrame();

            RunStarts();

            float fdt = Time.fixedDeltaTime;
            // Every fixed step that fits in the elapsed time runs, however many that is, whereas
            // Unity limits a frame's catch-up by Time.maximumDeltaTime; with a 0.02 fixed step and
            // a 0.5 s frame this loop runs 25 times.
            while (fdt > 0f && Time.s_FixedTime + fdt <= Time.s_Time + 1e-5f)
            {
                Time.s_FixedTime += fdt;
                Time.s_InFixedStep = true;
                try
                {
                    ForEachRunning(mb => mb.m_Messages.FixedUpdate);
                    Raise(PhysicsStep);
                    RunCoroutines(co => co.m_Kind == Coroutine.WaitKind.FixedUpdate);
                }
                finally { Time.s_InFixedStep = false; }
            }

            ForEachRunning(mb => mb.m_Messages.Update);
            PollOperations();
            RunCoroutines(co => co.ReadyAfterUpdate());
            Raise(FrameUpdate);
            ForEachRunning(mb => mb.m_Messages.LateUpdate);
            // Nothing is rendered here, so coroutines waiting for the end of the frame resume
            // straight after LateUpdate, where Unity resumes them only after the frame has been
            // rendered.
            RunCoroutines(co => co.m_Kind == Coroutine.WaitKind.EndOfFrame);
            ProcessDestroyQueue();
        }

        // each handler on its own, an exception logged as Unity logs it
        static void Raise(Action handlers)
        {
            if (handlers == null) return;
            foreach (Action h in handlers.GetInvocationList())
            {
                try { h(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public static void RunFrames(int n, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < n; i++) Step(deltaTime);
        }

        public static void RunSeconds(float seconds)
        {
            int n = (int)Math.Ceiling(seconds * 60f - 1e-4f);
            RunFrames(n, 1f / 60f);
        }

        static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                MonoBehaviour[] batch = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (MonoBehaviour mb in batch) mb.CallStart();
            }
        }

        static void ForEachRunning(Func<MonoBehaviour, MethodInfo> message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                MethodInfo m = message(mb);
                if (m == null || mb.m_Destroyed || !mb.m_Started || !mb.m_EnableSent) continue;
                mb.Send(m);
            }
        }

        // ---------- application messages ----------

        internal static void SendApplicationQuit()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken && mb.m_GameObject.activeInHierarchy) mb.Send(mb.m_Messages.OnApplicationQuit);
        }

        // ---------- start-up and reset ----------
        /// <summary>Runs the static [RuntimeInitializeOnLoadMethod] methods of the assemblies, in Unity's load-type order.</summary>
        public static void RunRuntimeInitializeMethods(params Assembly[] assemblies)
        {
            var order = new[]
            {
                RuntimeInitializeLoadType.SubsystemRegistration, RuntimeInitializeLoadType.AfterAssembliesLoaded,
                RuntimeInitializeLoadType.BeforeSplashScreen, RuntimeInitializeLoadType.BeforeSceneLoad, RuntimeInitializeLoadType.AfterSceneLoad,
            };
            var methods = new List<(MethodInfo m, RuntimeInitializeLoadType when)>();
            foreach (Assembly asm in assemblies)
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (a != null && m.GetParameters().Length == 0) methods.Add((m, a.loadType));
                    }
            }
            foreach (RuntimeInitializeLoadType when in order)
                foreach (var (m, w) in methods)
                {
                    if (w != when) continue;
                    try { m.Invoke(null, null); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                }
        }

        /// <summary>Destroys every object at once, clears Resources registrations, Input and Time; the scene-loaded handlers stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
            foreach (GameObject go in s_GameObjects) go.m_Destroyed = true;
            foreach (Component c in s_Components) c.m_Destroyed = true;
            s_GameObjects.Clear();
            s_Components.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            s_Operations.Clear();
            s_StartQueue.Clear();
            QuitRequested = false;
            Time.ResetTime();
            Input.ResetInput();
            Screen.SetResolution(1920, 1080, true);
            Resources.ResetResources();
            Resetting?.Invoke();
        }
    }
}
