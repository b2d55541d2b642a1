using UnityEngine;

namespace Evmeno.InputSystem
{
    /// <summary>
    /// 인풋 타입 입니다.
    /// </summary>
    public enum InputType
    {
        /// <summary> 무 </summary>
        None,
        // ----------
        /// <summary> 마우스 Down </summary>
        MouseDown = 10,
        /// <summary> 드래깅 </summary>
        Dargging = 20,
        /// <summary> 마우스 Up </summary>
        MouseUp = 30,
        /// <summary> 마우스 진입 </summary>
        MouseEnter = 40,
        /// <summary> 마우스 탈출 </summary>
        MouseExit = 50,
        /// <summary> 마우스 Hover </summary>
        MouseOver = 60
        ,
        // ----------
        /// <summary> 드래그 시작 </summary>
        DragBegin = 70,
        /// <summary> 드래그 끝 </summary>
        DragEnd = 80,
        /// <summary> 트리거 진입 </summary>
        TriggerEnter = 90,
        /// <summary> 트리거 종료 </summary>
        TriggerExit = 100,
        /// <summary> 프랍 색상 변경 </summary>
        PropColorChange = 110,
    }
}
