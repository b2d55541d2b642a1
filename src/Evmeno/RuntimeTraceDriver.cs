/*
 * Forwards Unity's Update, OnApplicationQuit and OnDestroy callbacks to static methods on
 * RuntimeTraceCore, so this component keeps no state of its own.
 */
using UnityEngine;

namespace Evmeno
{
    internal sealed class RuntimeTraceDriver : MonoBehaviour
    {
        private void Update()
        {
            RuntimeTraceCore.TickDriver_Func();
        }

        private void OnApplicationQuit()
        {
            RuntimeTraceCore.NotifyApplicationQuitting_Func();
        }

        private void OnDestroy()
        {
            RuntimeTraceCore.NotifyDriverDestroyed_Func();
        }
    }
}
