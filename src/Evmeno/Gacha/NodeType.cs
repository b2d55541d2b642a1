using UnityEngine;

namespace Evmeno.Gacha
{
    /// <summary>
    /// 노드 타입입니다.
    /// </summary>
    public enum NodeType
    {
        /// <summary> 무(안됨) </summary>
        None,
        /// <summary> 루트 </summary>
        Root,
        /// <summary> 일반 </summary>
        Normal,
        /// <summary> 잎 </summary>
        Leaf,
    }
}
