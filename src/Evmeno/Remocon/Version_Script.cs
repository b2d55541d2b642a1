/*
 * Shows the application version in a TextMeshPro label once, at Start. RequireComponent ensures
 * the label component exists, but versionTmp must still be assigned in the Inspector.
 */
using TMPro;
using UnityEngine;

namespace Evmeno.Remocon {
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class Version_Script : MonoBehaviour {
        #region Inspector
        [SerializeField] TextMeshProUGUI versionTmp;
        #endregion

        #region Unity Event
        private void Start() {
            SetVersion_Func();
        }
        #endregion

        private void SetVersion_Func() {
            versionTmp.text = Application_C.GetVersion_Func();
        }
    }
}
