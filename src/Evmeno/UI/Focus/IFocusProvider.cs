using System;
using UnityEngine;

namespace Evmeno.UI.Focus
{
    /// <summary>
    /// 포커스 영역과 포커스끄기(클리어) 기능을 공급하는 인터페이스입니다.
    /// </summary>
    public interface IFocusProvider
    {
        /// <summary>
        /// Item1 is the focus area; Item2 clears the focus.
        /// </summary>
        public ValueTuple<RectTransform, Action> GetFocus_Func();
    }
}
