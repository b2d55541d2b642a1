// Stand-in for Unity's ScriptableObject: a data object; CreateInstance and Resources.Load send Awake and OnEnable.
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

        // A parameterless message method of that name, looked up as MonoBehaviour's messages are.
        internal void SendMessageByName(string methodName)
        {
            try { MonoBehaviour.MessageTable.Find(GetType(), methodName, 0)?.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }
    }
}
