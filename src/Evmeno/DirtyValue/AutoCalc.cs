using Evmeno.Infinite;
using System;
using UnityEngine;

namespace Evmeno.DirtyValue
{
    /// <summary>
    /// <br>계산결과를 캐싱하여 실시간 계산되지 않아도 되는 경우 활용하면 좋습니다.</br>
    /// <br>DirtyValue의 Dirty 개념은 게임에서 주로 재화 획득 증가량 등을 계산시마다 활용되며,</br>
    /// <br>Dirty 시기를 조절하여 연산 부담을 낮추며, 또한 Setter가 없어 읽기 전용의 프로퍼티임을 보장합니다.</br>
    /// </summary>
    public class DirtyValue<T>
    {
        private T value;

        private bool isDirty;
        private Func<T> onValueCalcFunc;

        public T GetValue
        {
            get
            {
                // The first read always calculates, since the constructor starts dirty.
                if(isDirty)
                    OnValueCalc_Func();

                return value;
            }
        }

        public DirtyValue(Func<T> _onValueCalcFunc)
        {
            isDirty = true;
            onValueCalcFunc = _onValueCalcFunc;
        }

        public void OnDirty_Func(bool _isCalcImmediately = false)
        {
            // By default the recalculation waits for the next read. With the flag set, the
            // function runs now.
            if (_isCalcImmediately == false)
            {
                isDirty = true;
                return;
            }
            OnValueCalc_Func();
        }

        void OnValueCalc_Func()
        {
            // The flag is cleared before the function runs, so a read from inside it returns the
            // previous value instead of recursing. If the function throws, the old value stays
            // cached as clean.
            isDirty = false;
            value = onValueCalcFunc();
        }

        /// <summary>
        /// Goes through GetValue, so a conversion may trigger the calculation. A null instance
        /// throws.
        /// </summary>
        public static implicit operator T(DirtyValue<T> _dirtyValue)
        {
            return _dirtyValue.GetValue;
        }
    }

    public class DirtyInt : DirtyValue<int>
    {
        public DirtyInt(Func<int> _onValueCalcFunc) : base(_onValueCalcFunc)
        { }
    }

    public class DirtyFloat : DirtyValue<float>
    {
        public DirtyFloat(Func<float> _onValueCalcFunc) : base(_onValueCalcFunc)
        { }
    }

    public class DirtyInfinite : DirtyValue<Infinite.Infinite>
    {
        public DirtyInfinite(Func<Infinite.Infinite> _onValueCalcFunc) : base(_onValueCalcFunc)
        { }
    }
}
