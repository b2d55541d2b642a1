using System.Collections.Generic;
using Evmeno.FrameWork;
using UnityEngine;

namespace Evmeno.CurveSystem
{
    /// <summary>
    /// Flies curve elements to their targets, one step each frame, until they arrive.
    /// </summary>
    public class CurveSystemInt : Manager_C, ICurveSystem
    {
        [SerializeField] private CurveData curveData = new CurveData();

        private readonly List<ICurveElem> curveElemList = new List<ICurveElem>();

        public override void Init_Func(int _layer) { }

        public void OnCurve_Func(ICurveElem _curveElem, Vector2 _targetPos)
        {
            _curveElem.GetCurvedClass.OnCurve_Func(_targetPos);

            if (curveElemList.Contains(_curveElem) == false)
                curveElemList.Add(_curveElem);
        }

        private void Update()
        {
            // A copy, because an arrival takes its element off the list.
            foreach (ICurveElem curveElem in curveElemList.ToArray())
            {
                curveElem.GetCurvedClass.OnUpdate_Func(Time.deltaTime);
            }
        }

        public CurveData GetCurveData_Func() => curveData;

        public void CallDel_Arrive_Func(ICurveElem _arriveCurveClass)
        {
            curveElemList.Remove(_arriveCurveClass);
        }
    }
}
