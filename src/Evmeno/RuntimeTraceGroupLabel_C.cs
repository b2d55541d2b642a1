/*
 * A serializable pair that links a group id to its display label, edited in the Unity inspector.
 */
using System;
using UnityEngine;

namespace Evmeno
{
    [Serializable]
    public sealed class RuntimeTraceGroupLabel_C
    {
        [Tooltip("로그/저장에 쓰는 그룹 식별자(영문 등).")]
        public string groupId;
        [Tooltip("인스펙터·리모콘에 표시할 한글 이름.")]
        public string labelKo;
    }
}
