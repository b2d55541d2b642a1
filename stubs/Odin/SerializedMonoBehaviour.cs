// Stand-in for Odin's SerializedMonoBehaviour (a MonoBehaviour whose extra fields Odin serializes; plain base here).
namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
