// Stand-in for Unity's UnityEvent<T0> (listeners added and removed in code, called in the order added).
namespace UnityEngine.Events
{
    [System.Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> _call) => AddDelegate(_call);
        public void RemoveListener(UnityAction<T0> _call) => RemoveDelegate(_call);

        public void Invoke(T0 _arg)
        {
            InvokePersistentCalls();
            foreach (System.Delegate _call in GetDelegates()) ((UnityAction<T0>)_call)(_arg);
        }
    }
}
