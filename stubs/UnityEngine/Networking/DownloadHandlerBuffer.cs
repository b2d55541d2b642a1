// Stand-in for Unity's DownloadHandlerBuffer (the handler the code sets; like its base it keeps nothing).
namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
