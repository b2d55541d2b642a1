/*
 * Turns event keys into display text. ToKeyTypeString_Func gives a label for each event category.
 * ToString_Func casts an IEventKey to the key type that matches its reported category and returns
 * that value's string.
 */
using UnityEngine;

namespace Evmeno.EventSystem
{
    public static class Extension
    {
        public static string ToKeyTypeString_Func(this EventType _eventType)
        {
            switch (_eventType)
            {
                case EventType.Begin:
                    return "시작 시점";
                case EventType.Condition:
                    return "발동 조건";
                case EventType.Action:
                    return "이벤트 액션";
                // None and any other value give null instead of a label.
                default :
                    return null;
            }
        }

        public static string ToString_Func(this IEventKey _iEventKey)
        {
            switch (_iEventKey.GetEventType)
            {
                case EventType.Begin:
                    // If the key reports Begin but is not a BeginType, this cast throws.
                    return ((BeginType) _iEventKey).ToString();
                case EventType.Condition:
                    return ((ConditionType) _iEventKey).ToString();
                case EventType.Action:
                    return ((ActionType) _iEventKey).ToString();
                 case EventType.None:
                default:
                    // Both None and unlisted categories return null, so callers get no text for
                    // them.
                    return null;
            }
        }
    }
}
