// Stand-in for Unity's DownloadHandler (nothing reads the response body, so it is not kept).
namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
    }
}
