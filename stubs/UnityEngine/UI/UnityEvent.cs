// Stand-in for Unity's UnityEvent (listeners added in code, invoked in the order added).
namespace UnityEngine.Events
{
    [System.Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction _call) => AddDelegate(_call);

        public void Invoke()
        {
            InvokePersistentCalls();
            foreach (System.Delegate _call in GetDelegates()) ((UnityAction)_call)();
        }
    }
}
