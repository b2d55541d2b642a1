// Stand-in for Unity's StandaloneInputModule (a component only; the host delivers pointer events).
namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : MonoBehaviour { }
}
