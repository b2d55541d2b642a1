/*
 * Wraps an int ID as a serializable event key tagged as an Action event; implicit conversions to
 * and from int let raw IDs stand in for the struct, and 0 is the empty value.
 */
using System;
using UnityEngine;

using Evmeno.EventSystem;
using static Evmeno.SobjDropdown;

namespace Evmeno.EventSystem {
[Serializable]
public struct ActionType : IEventKey, ISobjDropdownAbstract
{
    public const int None = 0;               // '없음'
    public const int 다이얼로그 = 2000000000;   // '다이얼로그'

    [SerializeField] public int ID;

    public EventType GetEventType => EventType.Action;

    public static implicit operator int(ActionType value)
    {
        return value.ID;
    }
    public static implicit operator ActionType(int value)
    {
        return new ActionType { ID = value };
    }

    public override string ToString() => ID.ToString();
}
}
