// Stand-in for Unity's Resources: objects the host registered under a path, else <RootPath>/<path>.json read by Unity's field rules; cached per path.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        /// <summary>Stand-in only: the folder that holds the Resources data (data/Resources).</summary>
        public static string RootPath { get; set; } = Path.Combine("data", "Resources");

        /// <summary>Stand-in only: makes Load(path) return this object (a prefab, a sprite, ...).</summary>
        public static void Register(string path, Object obj) => s_Registered[Normalize(path)] = obj;

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            if (s_Registered.TryGetValue(path, out Object reg) && reg != null && systemTypeInstance.IsInstanceOfType(reg)) return reg;
            if (s_Loaded.TryGetValue(path, out Object loaded) && loaded != null && systemTypeInstance.IsInstanceOfType(loaded)) return loaded;
            Object obj = ReadFile(path, systemTypeInstance);
            if (obj != null) s_Loaded[path] = obj;
            return obj;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            var result = new List<Object>();
            var seen = new HashSet<string>();
            string prefix = path.Length == 0 ? "" : path + "/";
            foreach (var kv in s_Registered)
            {
                if ((kv.Key == path || kv.Key.StartsWith(prefix)) && kv.Value != null && systemTypeInstance.IsInstanceOfType(kv.Value))
                {
                    result.Add(kv.Value);
                    seen.Add(kv.Key);
                }
            }
            string dir = Path.Combine(RootPath, path);
            if (Directory.Exists(dir))
            {
                var files = Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    string rel = Path.GetRelativePath(RootPath, file).Replace('\\', '/');
                    rel = rel.Substring(0, rel.Length - ".json".Length);
                    if (seen.Contains(rel)) continue;
                    Object o = Load(rel, systemTypeInstance);
                    if (o != null) result.Add(o);
                }
            }
            return result.ToArray();
        }

        internal static string PathOf(Object obj)
        {
            foreach (var kv in s_Registered) if (ReferenceEquals(kv.Value, obj)) return kv.Key;
            foreach (var kv in s_Loaded) if (ReferenceEquals(kv.Value, obj)) return kv.Key;
            return null;
        }

        internal static void ResetResources()
        {
            s_Registered.Clear();
            // a new session loads its assets anew: what the old one loaded is gone, so caches of it read null
            foreach (Object obj in s_Loaded.Values) obj.m_Destroyed = true;
            s_Loaded.Clear();
        }

        static string Normalize(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        static Object ReadFile(string path, Type type)
        {
            // Prefabs, components, abstract types and requests for plain Object are never read
            // from disk here, so Load returns them only when they were registered; Unity's
            // Resources.Load also returns prefabs and any other asset kept in a Resources folder.
            if (type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type == typeof(Object)) return null;
            string file = Path.Combine(RootPath, path + ".json");
            if (!File.Exists(file)) return null;
            var obj = (Object)JsonConvert.DeserializeObject(File.ReadAllText(file), type, UnityJson.Settings);
            if (obj == null) return null;
            obj.m_Name = Path.GetFileName(path);
            (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            (obj as ScriptableObject)?.SendCreated();
            return obj;
        }
    }
}
