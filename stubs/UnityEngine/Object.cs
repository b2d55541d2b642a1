// Stand-in for Unity's Object: name, instance id, destroyed-equals-null, Destroy/Instantiate/Find*.
namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceID;

        readonly int m_InstanceID;
        internal string m_Name;
        internal bool m_Destroyed;
        internal bool m_Destroying;

        public Object()
        {
            m_InstanceID = ++s_NextInstanceID;
        }

        public string name
        {
            get
            {
                if (this is Component c && c.m_GameObject != null) return c.m_GameObject.m_Name;
                return m_Name ?? "";
            }
            set
            {
                if (this is Component c && c.m_GameObject != null) c.m_GameObject.m_Name = value;
                else m_Name = value;
            }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => m_InstanceID;

        public override int GetHashCode() => m_InstanceID;
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, (Object)other);
        }
        /// <summary>
        /// A destroyed object still gives its name and type here, whereas Unity prints "null" for
        /// it.
        /// </summary>
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNativeNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        static bool CompareBaseObjects(Object a, Object b)
        {
            bool aNull = IsNativeNull(a), bNull = IsNativeNull(b);
            if (aNull && bNull) return true;
            if (aNull || bNull) return false;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y) => CompareBaseObjects(x, y);
        public static bool operator !=(Object x, Object y) => !CompareBaseObjects(x, y);
        public static implicit operator bool(Object exists) => !IsNativeNull(exists);

        // --- destruction ---
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNativeNull(obj)) return;
            EngineLoop.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);

        // No scene is ever unloaded, so there is nothing to keep.
        public static void DontDestroyOnLoad(Object target) { }

        // --- instantiation ---
        public static Object Instantiate(Object original) => ObjectCloner.Clone(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => ObjectCloner.Clone(original, parent, false);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => ObjectCloner.Clone(original, parent, instantiateInWorldSpace);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);

        // --- finding ---
        public static T FindObjectOfType<T>() where T : Object
        {
            // Only components are searched, so asking for GameObject gives null here, unlike
            // Unity, which returns an active GameObject.
            foreach (Component c in EngineLoop.AllComponents)
                if (c is T t && c.m_GameObject.activeInHierarchy) return t;
            return null;
        }
    }
}
