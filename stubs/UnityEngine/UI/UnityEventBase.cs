// Stand-in for Unity's UnityEventBase (a list of listeners called in the order added).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [System.Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<System.Delegate> listenerList = new List<System.Delegate>();

        protected void AddDelegate(System.Delegate _call) => listenerList.Add(_call);
        protected void RemoveDelegate(System.Delegate _call) => listenerList.Remove(_call);
        protected System.Delegate[] GetDelegates() => listenerList.ToArray();

        public void RemoveAllListeners() => listenerList.Clear();
    }
}
