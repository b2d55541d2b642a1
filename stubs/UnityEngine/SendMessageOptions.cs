// Stand-in for Unity's SendMessageOptions: whether a message that no method takes is an error.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }
}
