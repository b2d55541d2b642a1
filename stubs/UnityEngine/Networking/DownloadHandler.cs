// Stand-in for Unity's DownloadHandler (holds the response body).
using System;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        byte[] m_Data;

        public byte[] data => m_Data;
        public string text => m_Data == null ? "" : System.Text.Encoding.UTF8.GetString(m_Data);
        public bool isDone => m_Data != null;

        internal void SetData(byte[] body) => m_Data = body;

        public void Dispose() { }
    }
}
