/*
 * Wraps an int ID as a serializable event key tagged as a Begin event; implicit conversions to and
 * from int let raw IDs stand in for the struct, and 0 means none.
 */
using System;
using UnityEngine;

using Evmeno.EventSystem;
using EventType = Evmeno.EventSystem.EventType;
using static Evmeno.SobjDropdown;

[Serializable]
public struct BeginType : IEventKey, ISobjDropdownAbstract
{
    public const int None = 0;               // '없음'

    [SerializeField] public int ID;

    public EventType GetEventType => EventType.Begin;

    public static implicit operator int(BeginType value)
    {
        return value.ID;
    }
    public static implicit operator BeginType(int value)
    {
        return new BeginType { ID = value };
    }

    public override string ToString() => ID.ToString();
}
