// Stand-in for Unity's ScriptableObject: a data object; CreateInstance, Instantiate and Resources.Load send Awake and OnEnable.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.SendCreated();
            return so;
        }

        internal void SendCreated()
        {
            SendMessageByName("Awake");
            SendMessageByName("OnEnable");
        }

        // A parameterless message method of that name (any visibility, any base class below ScriptableObject).
        internal void SendMessageByName(string methodName)
        {
            for (Type c = GetType(); c != null && c != typeof(ScriptableObject); c = c.BaseType)
            {
                MethodInfo m = c.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(this, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                return;
            }
        }
    }
}
