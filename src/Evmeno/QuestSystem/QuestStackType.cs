using UnityEngine;

namespace Evmeno.QuestSystem
{
    /// <summary>
    /// 퀘스트 스택 타입입니다.
    /// </summary>
    public enum QuestStackType
    {
        /// <summary> 무(설정값 없음) </summary>
        None = 0,
        /// <summary> 지속 </summary>
        Constant = 1,
        /// <summary> 순간 </summary>
        Moment = 2,
    }
}
