/*
 * Contract for a curve-driven element: its group key, curve data, transform and auto-curve flag,
 * plus a forced deactivation call.
 */
using Evmeno.CurveSystem;
using UnityEngine;

namespace Evmeno.CurveSystem
{
    /// <summary>
    /// 커브 요소클래스 인터페이스입니다.
    /// </summary>
    public interface ICurveElem
    {
        string GetCurveGroupKey { get; }
        CurvedClass GetCurvedClass { get; }
        Transform GetCurveTrf { get; }
        bool IsAutoCurve { get; }

        void OnForcedDeactivate_Func();
    }
}
