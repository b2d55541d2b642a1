// Stand-in for Unity's AsyncOperation (a coroutine waits until isDone).
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;

        public bool isDone => m_IsDone;
        public event Action<AsyncOperation> completed;

        // Whether the work behind it has finished; EngineLoop polls it once a frame on the main thread.
        internal virtual bool PollDone() => m_IsDone;

        internal void SetDone()
        {
            if (m_IsDone) return;
            m_IsDone = true;
            completed?.Invoke(this);
        }
    }
}
