/*
 * Contract for a curve system that hands out its CurveData and accepts the ICurveElem that has
 * arrived.
 */
using Evmeno.CurveSystem;
using UnityEngine;

namespace Evmeno.CurveSystem
{
    /// <summary>
    /// 커브 시스템 인터페이스입니다.
    /// </summary>
    public interface ICurveSystem
    {
        CurveData GetCurveData_Func();
        void CallDel_Arrive_Func(ICurveElem _arriveCurveClass);

    }
}
