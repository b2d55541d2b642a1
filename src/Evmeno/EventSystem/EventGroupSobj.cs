/*
 * Defines a ScriptableObject asset, created from the asset menu, that holds a list of Event_Script
 * entries; the list starts empty when the asset is constructed.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Evmeno.EventSystem
{
    [CreateAssetMenu(fileName = "Test", menuName = "Test")]
    public class EventGroupSobj : SerializedScriptableObject
    {
        public List<Event_Script> evtClassList;
        public EventGroupSobj()
        {
            this.evtClassList = new List<Event_Script>();
        }
    }
}
