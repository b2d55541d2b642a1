// Stand-in for Unity's MonoBehaviour: engine messages found by reflection and sent by the frame loop (EngineLoop); coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_EnableSent;
        internal bool m_Started;
        internal bool m_StartQueued;
        internal MessageTable m_Messages;

        /// <summary>
        /// Creating one with new here gives a working behaviour and no message, unlike Unity, which
        /// logs a warning that a MonoBehaviour must be added with AddComponent.
        /// </summary>
        public MonoBehaviour()
        {
            m_Messages = MessageTable.For(GetType());
        }

        // --- coroutines ---
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutine(routine);

        // --- life cycle (called by GameObject and EngineLoop) ---
        internal void AwakeIfNeeded()
        {
            if (m_Awoken || m_Destroyed) return;
            m_Awoken = true;
            Send(m_Messages.Awake);
        }

        internal void EnableIfNeeded()
        {
            if (m_EnableSent || m_Destroyed || !m_Enabled || !m_Awoken) return;
            m_EnableSent = true;
            Send(m_Messages.OnEnable);
            if (!m_Started && !m_StartQueued && !m_Destroyed)
            {
                m_StartQueued = true;
                EngineLoop.s_StartQueue.Add(this);
            }
        }

        internal void DisableIfNeeded()
        {
            if (!m_EnableSent) return;
            m_EnableSent = false;
            Send(m_Messages.OnDisable);
        }

        internal void OnEnabledChanged()
        {
            if (m_GameObject == null || !m_GameObject.activeInHierarchy) return;
            if (m_Enabled) EnableIfNeeded();
            else DisableIfNeeded();
        }

        internal void CallStart()
        {
            m_StartQueued = false;
            if (m_Started || m_Destroyed || !m_EnableSent) return;
            m_Started = true;
            Send(m_Messages.Start);
        }

        // Sends one engine message; an IEnumerator result runs as a coroutine; an exception is logged as Unity does.
        internal void Send(MethodInfo method, params object[] args)
        {
            if (method == null) return;
            try
            {
                int n = method.GetParameters().Length;
                object[] callArgs = n == 0 ? null : args ?? new object[n];
                // Any message that returns an IEnumerator starts as a coroutine here, Awake and
                // Update included, whereas Unity runs only messages that may be coroutines, such
                // as Start, that way.
                object result = method.Invoke(this, callArgs);
                if (result is IEnumerator routine && m_GameObject != null && m_GameObject.activeInHierarchy && !m_Destroyed)
                    EngineLoop.StartCoroutine(this, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        // The engine messages of one MonoBehaviour type, looked up once.
        internal sealed class MessageTable
        {
            static readonly Dictionary<Type, MessageTable> s_Tables = new Dictionary<Type, MessageTable>();
            static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

            public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;
            public MethodInfo OnApplicationQuit;

            public static MessageTable For(Type t)
            {
                lock (s_Tables)
                {
                    if (s_Tables.TryGetValue(t, out MessageTable table)) return table;
                    table = new MessageTable
                    {
                        Awake = Find(t, "Awake", 0),
                        OnEnable = Find(t, "OnEnable", 0),
                        Start = Find(t, "Start", 0),
                        FixedUpdate = Find(t, "FixedUpdate", 0),
                        Update = Find(t, "Update", 0),
                        LateUpdate = Find(t, "LateUpdate", 0),
                        OnDisable = Find(t, "OnDisable", 0),
                        OnDestroy = Find(t, "OnDestroy", 0),
                        OnApplicationQuit = Find(t, "OnApplicationQuit", 0),
                    };
                    s_Tables[t] = table;
                    return table;
                }
            }

            // The most derived instance method of that name taking argCount parameters (or none), below MonoBehaviour.
            public static MethodInfo Find(Type t, string name, int argCount)
            {
                lock (s_Methods)
                {
                    if (s_Methods.TryGetValue((t, name, argCount), out MethodInfo found)) return found;
                    MethodInfo fallback = null;
                    for (Type c = t; c != null && c != typeof(MonoBehaviour) && c != typeof(object); c = c.BaseType)
                    {
                        foreach (MethodInfo m in c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (m.Name != name || m.IsGenericMethodDefinition) continue;
                            int n = m.GetParameters().Length;
                            if (n == argCount) { found = m; break; }
                            if (n == 0 && fallback == null) fallback = m;
                        }
                        if (found != null) break;
                    }
                    found = found ?? fallback;
                    s_Methods[(t, name, argCount)] = found;
                    return found;
                }
            }
        }
    }
}
