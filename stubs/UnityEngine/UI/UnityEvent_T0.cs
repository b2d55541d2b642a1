// Stand-in for Unity's UnityEvent<T0> (listeners added and removed in code; nothing invokes it).
namespace UnityEngine.Events
{
    [System.Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> _call) => AddDelegate(_call);
        public void RemoveListener(UnityAction<T0> _call) => RemoveDelegate(_call);
    }
}
