/*
 * Binds the generic dropdown key and dropdown item bases to Event_Script; each constructor only
 * passes its object on to the base.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Evmeno.EventSystem
{
    public abstract class BaseEventKey : ObjDropdownKey<Evmeno.EventSystem.Event_Script>
    {
        public BaseEventKey(Event_Script _key) : base(_key) { }
    }
   
    [Serializable]
    public class EventKeyItem : ObjDropdownItem<Event_Script>
    {
        public EventKeyItem(Event_Script _obj) : base(_obj) { }
    }

}
