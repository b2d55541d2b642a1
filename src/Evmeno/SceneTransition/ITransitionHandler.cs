using System;
using UnityEngine;

namespace Evmeno.SceneTransition
{
    /// <summary>
    /// 전환 효과 제어 컴포넌트에 적용되는 인터페이스입니다.
    /// </summary>
    public interface ITransitionHandler
    {
        /// <summary>
        /// Callbacks run when the transition starts and when it finishes.
        /// </summary>
        void OnTransition_Func(TransitionType _transitionType, Action _onTransitionStart, Action _onTransitionComplete);
    }
}
