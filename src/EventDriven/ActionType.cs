/*
 * Lists the actions an event-driven component reacts to. Values 10 through 110 reuse the names and
 * numbers of InputType one for one, and 120 to 170 add event actions after them.
 */
using Evmeno.EventSystem;
using UnityEngine;

namespace EventDriven
{
    public enum ActionType
    {
        // ----- Input Key
        None = 0,
        MouseDown = 10,
        Dargging = 20,
        MouseUp = 30,
        MouseEnter = 40,
        MouseExit = 50,
        MouseOver = 60,
        DragBegin = 70,
        DragEnd = 80,
        TriggerEnter = 90,
        TriggerExit = 100,
        PropColorChange = 110,
        
        // ----- Event
        Activate = 120,
        CharEnterTargetProp = 130,
        CharEnterFailProp = 140,
        AniDone = 150,
        CollusionEnter = 160,
        DyDataCall = 170,
    }
}
