using UnityEngine;

namespace Evmeno
{
    public static class EvmenoLibrary_C
    {
        /// <summary>
        /// A development build runs in test mode.
        /// </summary>
        public static bool IsTestMode => Debug.isDebugBuild;
    }
}
