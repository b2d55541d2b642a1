using System.Collections;
using Evmeno.UI;
using TMPro;
using UnityEngine;

namespace Evmeno.Dialogue
{
    /// <summary>
    /// The dialogue window: one row at a time, its speaker, localized name and text typed by
    /// SetDesc_Sequential_Cor, and its buttons once the text is out. A click on the window skips the
    /// typing, or goes on to the next row when the row has no buttons.
    /// </summary>
    public abstract class UI_Dialogue_Script : UI_Script
    {
        [SerializeField] private TextMeshProUGUI nameTmp;
        [SerializeField] protected TextMeshProUGUI descTmp;
        [SerializeField] private Dialogue_Speaker[] speakerArr = new Dialogue_Speaker[0];
        [SerializeField] private UI_Dialogue_Button[] btnArr = new UI_Dialogue_Button[0];

        protected bool isDescSkip;
        protected CoroutineData descCorData = new CoroutineData();

        private DialogueSystem_Manager managerClass;
        private IDialogueData currentData;
        private bool isDescDone;

        protected abstract float GetDescSequentialInterval { get; }

        protected abstract IEnumerator SetDesc_Sequential_Cor(string _originDescLczStr);

        public void SetData_Func(DialogueSystem_Manager _managerClass)
        {
            managerClass = _managerClass;
        }

        public void OnData_Func(IDialogueData _data)
        {
            currentData = _data;
            isDescDone = false;

            foreach (Dialogue_Speaker speaker in speakerArr)
            {
                speaker.gameObject.SetActive(speaker.GetSpeakerType == _data.GetSpeakerType);
            }

            foreach (UI_Dialogue_Button btn in btnArr)
            {
                btn.gameObject.SetActive(false);
            }

            nameTmp.text = FrameWork.LocalizeSystem_Manager.Instance.GetLcz_Func(_data.GetNameLczKey, SystemLanguage.Unknown, true);

            string descStr = FrameWork.LocalizeSystem_Manager.Instance.GetLcz_Func(_data.GetDescLczKey, SystemLanguage.Unknown, true);
            descCorData.StartCoroutine_Func(SetDesc_Sequential_Cor(descStr), CoroutineStartType.StopAndStart);
        }

        /// <summary>
        /// Called when the whole text is out: the row's buttons appear, the i-th button for the i-th
        /// entry.
        /// </summary>
        protected void OnDescDone_Func()
        {
            isDescDone = true;

            DialogueButtonData[] btnDataArr = currentData.GetBtnDataArr;
            for (int i = 0; btnDataArr != null && i < btnDataArr.Length; i++)
            {
                btnArr[i].SetData_Func(managerClass, btnDataArr[i], i);
            }
        }

        public void CallBtn_Next_Func()
        {
            if (isDescDone == false)
            {
                isDescSkip = true;
                return;
            }

            if (currentData.GetBtnDataArr == null || currentData.GetBtnDataArr.Length == 0)
            {
                managerClass.OnNext_Func();
            }
        }

        public override void DeactivateDone_Func(bool _isInit = false)
        {
            descCorData.StopCoroutine_Func();

            base.DeactivateDone_Func(_isInit);
        }
    }
}
