using System;
using Evmeno.FrameWork;
using UnityEngine;

namespace Evmeno.Dialogue
{
    /// <summary>
    /// Runs a dialogue: the rows of a group from the dialogue table one after another in the dialogue
    /// window. The done delegate gets the group key and key of the row that closed the dialogue.
    /// </summary>
    public abstract class DialogueSystem_Manager : Manager_C
    {
        [SerializeField] protected UI_Dialogue_Script uiDialogueClass;

        private IDialogueData currentData;
        private Func<string, int, string, string, bool> onBtnSelectDel;
        private Action<string, string> doneDel;

        public override void Init_Func(int _layer)
        {
            uiDialogueClass.Init_Func(_layer);
        }

        /// <summary>
        /// _onBtnSelectDel gets (callback key, button index, row key, group key) of a clicked button and
        /// answers whether the dialogue goes on; without it every button goes on.
        /// </summary>
        public void OnDialogue_Func(string _dataKey, Func<string, int, string, string, bool> _onBtnSelectDel = null, Action<string, string> _doneDel = null)
        {
            onBtnSelectDel = _onBtnSelectDel;
            doneDel = _doneDel;

            FrameWork.DataBase_Manager.Instance.GetDialogue_C.TryGetData_Func(_dataKey, out IDialogueData data);
            OnData_Func(data);
        }

        public void OnNext_Func()
        {
            if (FrameWork.DataBase_Manager.Instance.GetDialogue_C.TryGetNextData_Func(currentData, out IDialogueData nextData))
            {
                OnData_Func(nextData);
            }
            else
            {
                OnDone_Func();
            }
        }

        public void OnBtnSelect_Func(DialogueButtonData _btnData, int _btnIndex)
        {
            bool isGoOn = onBtnSelectDel == null
                || onBtnSelectDel(_btnData.GetCallbackKey, _btnIndex, currentData.GetKey, currentData.GetGroupKey);

            if (isGoOn == false || _btnData.GetBtnType == BtnType.Close)
            {
                OnDone_Func();
            }
            else if (string.IsNullOrEmpty(_btnData.GetNextDialogueDataKey) == false)
            {
                FrameWork.DataBase_Manager.Instance.GetDialogue_C.TryGetData_Func(_btnData.GetNextDialogueDataKey, out IDialogueData nextData);
                OnData_Func(nextData);
            }
            else
            {
                OnNext_Func();
            }
        }

        /// <summary>
        /// Closes the window at once; the done delegate is not called.
        /// </summary>
        public void CancelDialogue_Func()
        {
            onBtnSelectDel = null;
            doneDel = null;
            currentData = null;

            uiDialogueClass.DeactivateDone_Func();
        }

        private void OnData_Func(IDialogueData _data)
        {
            currentData = _data;

            // A window still closing from the last dialogue opens again.
            if (uiDialogueClass.IsActivating == false && (uiDialogueClass.IsActivate == false || uiDialogueClass.IsDeactivating))
            {
                uiDialogueClass.Activate_Func();
            }

            uiDialogueClass.OnData_Func(_data);
        }

        private void OnDone_Func()
        {
            // Cleared before the call, so the delegate may start the next dialogue.
            Action<string, string> del = doneDel;
            doneDel = null;
            onBtnSelectDel = null;

            uiDialogueClass.Deactivate_Func();
            del?.Invoke(currentData.GetGroupKey, currentData.GetKey);
        }
    }
}
