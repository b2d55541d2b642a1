using Evmeno.WhichOne;
using UnityEngine;

namespace Evmeno.WhichOne
{
    /// <summary>
    /// 옵션 콘트롤러에서 관리하는 컴포넌트 인터페이스입니다.
    /// </summary>
    public interface IWhichOne
    {
        /// <summary>
        /// Repeat flag marks selecting an element that is already selected.
        /// </summary>
        void Selected_Func(bool _isRepeat = false);
        void SelectCancel_Func();
    }
}
