// Stand-in for Unity's DownloadHandler (nothing reads the response body, so it is not kept).
using System;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        public void Dispose() { }
    }
}
