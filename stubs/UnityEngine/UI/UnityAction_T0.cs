// Stand-in for Unity's UnityAction<T0> delegate.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
