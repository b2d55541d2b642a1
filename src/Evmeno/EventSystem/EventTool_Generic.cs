/*
 * Adds a type parameter limited to Event_Script, with no members of its own.
 */
using UnityEngine;

namespace Evmeno.EventSystem
{
    public abstract class EventTool<EventType>: EventTool where EventType : Event_Script
    {
        
    }
}
