// Stand-in for Unity's UnityAction delegate.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
