using UnityEngine;

namespace Evmeno.EventSystem
{
    /// <summary>
    /// An event of the event tool, kept as a prefab asset.
    /// </summary>
    public class Event_Script : MonoBehaviour
    {
    }
}
