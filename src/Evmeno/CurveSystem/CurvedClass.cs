using System;
using UnityEngine;

namespace Evmeno.CurveSystem
{
    /// <summary>
    /// The flight of one curve element: a quadratic Bezier from where the element is to the target,
    /// bent by angle degrees off the straight line at the start. On arrival the curve system hears of
    /// it first, then onArrived.
    /// </summary>
    public class CurvedClass
    {
        private readonly ICurveElem curveElem;
        private readonly Action onArrivedDel;
        private readonly ICurveSystem curveSystem;
        private readonly float angle;

        private Vector2 startPos;
        private Vector2 controlPos;
        private Vector2 targetPos;
        private float progress;

        public CurvedClass(ICurveElem _curveElem, Action _onArrivedDel, ICurveSystem _curveSystem, float _angle)
        {
            curveElem = _curveElem;
            onArrivedDel = _onArrivedDel;
            curveSystem = _curveSystem;
            angle = _angle;
        }

        public void OnCurve_Func(Vector2 _targetPos)
        {
            startPos = curveElem.GetCurveTrf.position;
            targetPos = _targetPos;
            progress = 0f;

            // E.g. 90 degrees: the control point lies half the distance to the side of the start.
            Vector2 toTarget = targetPos - startPos;
            controlPos = startPos + (Vector2)(Quaternion.Euler(0f, 0f, angle) * (toTarget * 0.5f));
        }

        /// <summary>
        /// Moves the element on by _deltaTime; true once it has arrived.
        /// </summary>
        public bool OnUpdate_Func(float _deltaTime)
        {
            progress = Mathf.Min(1f, progress + _deltaTime / curveSystem.GetCurveData_Func().duration);

            float rest = 1f - progress;
            Vector2 pos = rest * rest * startPos + 2f * rest * progress * controlPos + progress * progress * targetPos;
            Transform curveTrf = curveElem.GetCurveTrf;
            curveTrf.position = new Vector3(pos.x, pos.y, curveTrf.position.z);

            if (progress < 1f)
                return false;

            curveSystem.CallDel_Arrive_Func(curveElem);
            onArrivedDel?.Invoke();
            return true;
        }
    }
}
