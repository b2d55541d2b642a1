/*
 * Option component contract: init with a layer number, activate, and deactivate-done, where
 * _isInit defaults to false.
 */
using Evmeno.CatchInterface;

namespace Evmeno.Option
{
    /// <summary>
    /// 옵션 컴포넌트 인터페이스입니다.
    /// </summary>
    public interface IOptionComponent : ICatch_C
    {
        void Init_Func(int _layer);
        void Activate_Func();
        void DeactivateDone_Func(bool _isInit = false);
    }
}
