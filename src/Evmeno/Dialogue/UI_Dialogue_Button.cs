using TMPro;
using UnityEngine;

namespace Evmeno.Dialogue
{
    /// <summary>
    /// A button under a dialogue row, showing its localized label; a click hands its data to the
    /// dialogue manager.
    /// </summary>
    public class UI_Dialogue_Button : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI lczTmp;

        private DialogueSystem_Manager managerClass;
        private DialogueButtonData btnData;
        private int btnIndex;

        public void SetData_Func(DialogueSystem_Manager _managerClass, DialogueButtonData _btnData, int _btnIndex)
        {
            managerClass = _managerClass;
            btnData = _btnData;
            btnIndex = _btnIndex;

            lczTmp.text = FrameWork.LocalizeSystem_Manager.Instance.GetLcz_Func(_btnData.GetLczKey, SystemLanguage.Unknown, true);
            gameObject.SetActive(true);
        }

        public void CallBtn_Click_Func()
        {
            managerClass.OnBtnSelect_Func(btnData, btnIndex);
        }
    }
}
