// Stand-in for Unity's UploadHandler (the body a request sends).
namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] m_Data;

        public byte[] data => m_Data;
    }
}
