// Stand-in for Unity's GameObject: active state, layer, tag, components (GetComponent* including interfaces).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsPrefabAsset;
        int m_Layer;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            m_Name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineLoop.Register(this);
            EngineLoop.Register(m_Transform);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        /// <summary>
        /// Any int is stored as the layer, unlike Unity, which accepts only layers 0 to 31 and logs
        /// an error for others.
        /// </summary>
        public int layer { get => m_Layer; set => m_Layer = value; }
        /// <summary>
        /// Any string is accepted as the tag and null becomes "Untagged", unlike Unity, which
        /// throws when the tag is not defined in the Tag Manager.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf || t.m_GameObject.m_IsPrefabAsset) return false;
                return true;
            }
        }
        /// <summary>
        /// Always the active scene, while Unity gives the scene the object belongs to, which can
        /// differ when several scenes are loaded.
        /// </summary>
        public Scene scene => SceneManager.GetActiveScene();

        public bool CompareTag(string tag) => m_Tag == tag;

        // part of a prefab asset made by EngineLoop.CreatePrefab (not in the scene)
        internal bool IsInPrefabAsset
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (t.m_GameObject.m_IsPrefabAsset) return true;
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            var states = CollectActiveStates(m_Transform);
            m_ActiveSelf = value;
            ApplyActiveStates(states);
        }

        // --- activation (Awake/OnEnable/OnDisable as the hierarchy's active state changes) ---
        internal static List<(GameObject go, bool wasActive)> CollectActiveStates(Transform root)
        {
            var list = new List<(GameObject, bool)>();
            Collect(root, list);
            return list;
        }

        static void Collect(Transform t, List<(GameObject, bool)> list)
        {
            list.Add((t.m_GameObject, t.m_GameObject.activeInHierarchy));
            foreach (Transform c in t.m_Children.ToArray()) Collect(c, list);
        }

        internal static void ApplyActiveStates(List<(GameObject go, bool wasActive)> states)
        {
            foreach (var (go, was) in states)
            {
                if (go.m_Destroyed) continue;
                bool now = go.activeInHierarchy;
                if (now == was) continue;
                if (now) go.SendActivated();
                else go.SendDeactivated();
            }
        }

        internal void SendActivated()
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                if (!activeInHierarchy) return;
                mb.AwakeIfNeeded();
                if (!activeInHierarchy) return;
                mb.EnableIfNeeded();
            }
        }

        internal void SendDeactivated()
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                mb.DisableIfNeeded();
                EngineLoop.StopCoroutines(mb, r => true);
            }
        }

        // --- components ---
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed) return null;
            if (componentType == typeof(Transform)) return m_Transform;
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(m_Transform)) return m_Transform;
                return ReplaceTransform((Transform)Activator.CreateInstance(componentType, true));
            }
            // Only the first required type (m_Type0) of each RequireComponent is added here, while
            // Unity adds every type the attribute names.
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                mb.AwakeIfNeeded();
                if (activeInHierarchy) mb.EnableIfNeeded();
            }
            return c;
        }

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            EngineLoop.Register(c);
        }

        internal Transform ReplaceTransform(Transform t)
        {
            Transform old = m_Transform;
            t.m_GameObject = this;
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            t.m_Children.AddRange(old.m_Children);
            foreach (Transform c in t.m_Children) c.m_Parent = t;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
            m_Components[m_Components.IndexOf(old)] = t;
            m_Transform = t;
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            EngineLoop.Unregister(old);
            EngineLoop.Register(t);
            return t;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t && !c.m_Destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components)
                if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in m_Transform.m_Children)
            {
                c = child.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(m_Transform, includeInactive, c => { if (c is T t) list.Add(t); });
            return list.ToArray();
        }

        static void CollectInChildren(Transform t, bool includeInactive, Action<Component> add)
        {
            GameObject go = t.m_GameObject;
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
                if (!c.m_Destroyed) add(c);
            foreach (Transform child in t.m_Children.ToArray()) CollectInChildren(child, includeInactive, add);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>()
        {
            var list = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (t.m_GameObject.activeInHierarchy) list.AddRange(t.m_GameObject.GetComponents<T>());
            return list.ToArray();
        }
    }
}
