// Stand-in only (not Unity API): Instantiate's copy of a GameObject tree, by Unity's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");

            // An Object that is neither a GameObject nor a Component, such as a ScriptableObject,
            // fails this cast with an InvalidCastException here, while Unity's Instantiate copies
            // such objects too.
            GameObject srcRoot = original as GameObject ?? ((Component)original).m_GameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component src, Component dst)>();
            GameObject root = CloneTree(srcRoot.m_Transform, map, pairs);
            root.m_Name = srcRoot.m_Name + "(Clone)";

            foreach (var (src, dst) in pairs)
            {
                (src as ISerializationCallbackReceiver)?.OnBeforeSerialize();
                CopyFields(src, dst, src.GetType(), map);
                (dst as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            }

            // place the root like Unity: under the parent, in world space or keeping local values
            Transform rt = root.m_Transform;
            Transform srcT = srcRoot.m_Transform;
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                if (worldPositionStays)
                {
                    rt.position = srcT.position;
                    rt.rotation = srcT.rotation;
                }
            }
            else
            {
                rt.m_LocalPosition = srcT.position;
                rt.m_LocalRotation = srcT.rotation;
            }

            // Awake/OnEnable for the new active objects, parents first
            var states = new List<(GameObject, bool)>();
            foreach (var (src, dst) in pairs)
                if (dst is Transform t) states.Add((t.m_GameObject, false));
            GameObject.ApplyActiveStates(states);

            return map[original];
        }

        static GameObject CloneTree(Transform src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject s = src.m_GameObject;
            var go = new GameObject(s.m_Name);
            go.m_ActiveSelf = s.m_ActiveSelf;
            go.layer = s.layer;
            go.tag = s.tag;
            map[s] = go;

            Transform t = go.m_Transform;
            if (src.GetType() != typeof(Transform))
                t = go.ReplaceTransform((Transform)Activator.CreateInstance(src.GetType(), true));
            t.m_LocalPosition = src.m_LocalPosition;
            t.m_LocalRotation = src.m_LocalRotation;
            t.m_LocalScale = src.m_LocalScale;
            map[src] = t;
            pairs.Add((src, t));

            foreach (Component c in s.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                go.AttachComponent(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }

            foreach (Transform child in src.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cgo = CloneTree(child, map, pairs);
                Transform ct = cgo.m_Transform;
                ct.m_Parent = t;
                t.m_Children.Add(ct);
            }
            return go;
        }

        // a field value Unity would not copy: the copy keeps what its constructor gave it
        static readonly object Skip = new object();

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
        {
            bool odin = typeof(Sirenix.OdinInspector.SerializedMonoBehaviour).IsAssignableFrom(type) || typeof(Sirenix.OdinInspector.SerializedScriptableObject).IsAssignableFrom(type);
            CopyFields(src, dst, type, map, 0, odin);
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth, bool odin)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                object v = CloneValue(f.GetValue(src), map, depth, odin);
                if (!ReferenceEquals(v, Skip)) f.SetValue(dst, v);
            }
        }

        // Unity's rule: public or [SerializeField] instance fields, not readonly, not [NonSerialized], walking base classes down to the engine types.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out FieldInfo[] fields)) return fields;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                     && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Transform); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsNotSerialized) continue;
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        // A private field marked only with [SerializeReference] is left out here,
                        // though Unity serializes it.
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                            list.Add(f);
                    }
                }
                fields = list.ToArray();
                s_Fields[type] = fields;
                return fields;
            }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth, bool odin)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (v is Delegate d) return d.Target is Object dt && map.TryGetValue(dt, out Object dm) ? Delegate.CreateDelegate(d.GetType(), dm, d.Method) : d;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (depth > 10) return Skip;
            if (v is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Element(arr.GetValue(i), map, depth, odin), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v;
                var copy = (IList)Activator.CreateInstance(t, src.Count);
                foreach (object e in src) copy.Add(Element(e, map, depth, odin));
                return copy;
            }
            // Any struct value is copied whole here, including a struct without [Serializable],
            // which Unity would leave at its default value in the copy.
            if (t.IsValueType)
            {
                object copy = v; // boxed copy
                foreach (FieldInfo f in SerializedFields(t))
                {
                    if (f.FieldType.IsPrimitive || f.FieldType.IsEnum) continue;
                    object fv = CloneValue(f.GetValue(v), map, depth + 1, odin);
                    if (!ReferenceEquals(fv, Skip)) f.SetValue(copy, fv);
                }
                return copy;
            }
            if (!odin && !IsUserSerializable(t)) return Skip;
            if (v is IDictionary dict)
            {
                if (t.GetConstructor(Type.EmptyTypes) == null) return v;
                var copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) copy[Element(e.Key, map, depth, odin)] = Element(e.Value, map, depth, odin);
                return copy;
            }
            if (t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System"))
            {
                // another system type (Odin only): a collection is copied with the same items, anything else shared
                if (!(v is IEnumerable)) return v;
                try { return Activator.CreateInstance(t, v); }
                catch (Exception) { return v; }
            }
            object instance;
            try { instance = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { instance = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(v, instance, t, map, depth + 1, odin);
            return instance;
        }

        static object Element(object e, Dictionary<Object, Object> map, int depth, bool odin)
        {
            object c = CloneValue(e, map, depth + 1, odin);
            return ReferenceEquals(c, Skip) ? e : c;
        }

        // a [Serializable] class of the game's own (not a system type, not a delegate)
        static bool IsUserSerializable(Type t) =>
            t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
    }
}
