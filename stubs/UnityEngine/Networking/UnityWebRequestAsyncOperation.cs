// Stand-in for Unity's UnityWebRequestAsyncOperation (done when the HTTP request has finished).
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task m_Task;

        internal UnityWebRequestAsyncOperation() { }

        internal override bool PollDone() => m_Task != null && m_Task.IsCompleted;
    }
}
