/*
 * Gathers the event system's folder path constants on an abstract ScriptableObject base. The short
 * Event paths are relative to ResourcePathStr, and the Apath forms add an Assets/ prefix to the
 * full path.
 */
using Newtonsoft.Json;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Evmeno.EventSystem
{
    public abstract class EventTool : SerializedScriptableObject
    {
        public const string ResourcePathStr = "3_Resources/Data/Event/Resources/";

        public const string EventS = "Event/";
        public const string EventDataPathStr = EventS + "Data";
        public const string EventGroupSobjPathStr = EventS + "Sobj";

        public const string EventPrefabFullPathStr = ResourcePathStr + EventS + "Data";
        /// <summary>
        /// Resolves to Assets/3_Resources/Data/Event/Resources/Event/Data.
        /// </summary>
        public const string EventPrefabApathStr = @"Assets/" + EventPrefabFullPathStr;

        public const string EventGroupPathStr = ResourcePathStr + EventS + "Sobj";
        public const string EventGroupApathStr = @"Assets/" + EventGroupPathStr;
    }
}
