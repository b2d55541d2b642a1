using UnityEngine;

namespace Evmeno.FrameWork
{
    /// <summary>
    /// 로컬라이징 데이터 인터페이스입니다.
    /// </summary>
    public interface ILczData
    {
        /// <summary>
        /// 언어 종류에 따른 문자열을 리턴합니다.
        /// </summary>
        string GetLczStr_Func(SystemLanguage _langType);
    }
}
