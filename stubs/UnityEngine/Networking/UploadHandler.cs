// Stand-in for Unity's UploadHandler (the body a request sends).
using System;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;

        public byte[] data => m_Data;
        public string contentType { get; set; }

        public void Dispose() { }
    }
}
