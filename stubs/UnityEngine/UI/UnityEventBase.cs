// Stand-in for Unity's UnityEventBase (a list of listeners called in the order added). The list is serialized, as the
// inspector's persistent calls are: Instantiate copies it and points listeners on the cloned tree at the clones. A
// persistent call with a fixed bool argument names its target's method, as the inspector stores it.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [System.Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<System.Delegate> listenerList = new List<System.Delegate>();
        [SerializeField] private List<BoolPersistentCall> boolPersistentCallList = new List<BoolPersistentCall>();

        /// <summary>
        /// The inspector's call of the target's method named, with the bool argument set there.
        /// </summary>
        public void AddBoolPersistentListener(Object _target, string _methodName, bool _argument)
        {
            boolPersistentCallList.Add(new BoolPersistentCall { target = _target, methodName = _methodName, argument = _argument });
        }

        protected void AddDelegate(System.Delegate _call) => listenerList.Add(_call);
        protected void RemoveDelegate(System.Delegate _call) => listenerList.Remove(_call);
        protected System.Delegate[] GetDelegates() => listenerList.ToArray();

        /// <summary>
        /// Made before the listeners, as Unity calls the persistent ones first.
        /// </summary>
        protected void InvokePersistentCalls()
        {
            foreach (BoolPersistentCall _call in boolPersistentCallList)
            {
                _call.target.GetType().GetMethod(_call.methodName, new[] { typeof(bool) }).Invoke(_call.target, new object[] { _call.argument });
            }
        }

        [System.Serializable]
        private class BoolPersistentCall
        {
            public Object target;
            public string methodName;
            public bool argument;
        }
    }
}
