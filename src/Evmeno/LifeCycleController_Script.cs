/*
 * Destroys its GameObject autoDestroyTime seconds after the first time it is enabled. Later
 * enables do nothing, because isDestroy is already set.
 */
using UnityEngine;

namespace Evmeno {
    public class LifeCycleController_Script : MonoBehaviour {
        #region Inspector
        [SerializeField] private float autoDestroyTime = 10;
        #endregion

        #region System
        private bool isDestroy = false;
        #endregion

        private void OnEnable() {
            if (isDestroy)
                return;

            isDestroy = true;

            Destroy(gameObject, autoDestroyTime);
        }
    }
}
