// Stand-in for Unity's WaitForSeconds (a coroutine waits that many seconds of scaled time).
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
}
