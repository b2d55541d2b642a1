// Stand-in for Unity's UnityEventBase (a list of listeners called in the order added). The list is serialized, as the
// inspector's persistent calls are: Instantiate copies it and points listeners on the cloned tree at the clones.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [System.Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<System.Delegate> listenerList = new List<System.Delegate>();

        protected void AddDelegate(System.Delegate _call) => listenerList.Add(_call);
        protected void RemoveDelegate(System.Delegate _call) => listenerList.Remove(_call);
        protected System.Delegate[] GetDelegates() => listenerList.ToArray();
    }
}
