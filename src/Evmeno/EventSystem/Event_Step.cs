/*
 * Holds one step's serialized actions. OnAction_Func runs them in array order and flags the final
 * one. GetAction_Func hands each action of a given type to a callback.
 */
using System;
using UnityEngine;

namespace Evmeno.EventSystem
{
    /// <summary>
    /// 조건들이 모두 충족되었을 경우, 액션들을 실행하는 단계
    /// EventStep 하나당 1개씩 지정합니다.
    /// </summary>
    public class Event_Step : MonoBehaviour
    {
        [SerializeField] protected EventStep_Action[] actionClassArr;
        public EventStep_Action[] GetActionClassArr => actionClassArr;
        public void OnAction_Func()
        {
            for (int _i = 0; _i < actionClassArr.Length; _i++)
            {
                EventStep_Action _eventStep = actionClassArr[_i];
                // Only the final index is true, e.g. index 2 of three; a lone action gets true.
                bool _isLast = _i == actionClassArr.Length - 1;
                _eventStep.OnAction_Func(_isLast);
            }
        }

        public void GetAction_Func<T>(ActionType _actionType, Action<T> _returnActionClass) where T : EventStep_Action
        {
            foreach (var _action in actionClassArr)
            {
                if (_action.GetActionType == _actionType)
                {
                    // The as cast gives null for a matching action that is not a T, and the
                    // callback still runs.
                    _returnActionClass.Invoke(_action as T);
                }
            }
        }
    }
}
