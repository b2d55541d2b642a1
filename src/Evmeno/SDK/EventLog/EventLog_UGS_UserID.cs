/*
 * Shows the analytics user ID in a text field each time the object is enabled, or the status text
 * EventLog_UGS.GetUserID returns in its place. A button click copies the shown value to the system
 * clipboard. The text is cleared when the manager instance is not an EventLog_UGS.
 */
using Evmeno.SDK.EventLog;
using TMPro;
using UnityEngine;

namespace Evmeno.SDK.EventLog
{
    public class EventLog_UGS_UserID : MonoBehaviour
    {
        [SerializeField] private TMP_Text userIdTmp;
        [SerializeField] private string prefixStr = "UserID : ";
        [SerializeField] private string copyToastMsg = "User ID Copied!";

        private string userIdStr;

        private bool isInit;

        void Awake()
        {
            isInit = false;
            userIdStr = null;
        }

        private void OnEnable()
        {
            string userID = null;

            // Read again on every enable, so reopening the panel picks up an ID that became
            // available after initialization.
            if (EventLog_Manager.Instance is EventLog_UGS _eventLog)
                userID = _eventLog.GetUserID;

            if (!Evmeno_Library.IsNullOrWhiteSpace_Func(userID))
                userIdTmp.text = StringBuilder_C.Append_Func(prefixStr, userID);
            else
                userIdTmp.text = null;

            userIdStr = userID;
        }

        // 버튼 클릭
        public void CallBtn_OnClick()
        {
            if (Evmeno_Library.IsNullOrWhiteSpace_Func(userIdStr))
                return;

            // Copies whatever was shown, including a status text; a toast appears only when
            // UI_Toast_Manager has an instance.
            GUIUtility.systemCopyBuffer = userIdStr;
            UI_Toast_Manager.Instance?.Activate_WithContent_Func(copyToastMsg, null, false);
        }
    }
}
