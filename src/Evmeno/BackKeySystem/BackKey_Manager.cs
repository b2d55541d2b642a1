/*
 * Keeps subscribers in a list that works as a stack. Update ignores an Escape press while any halt
 * key is registered, quits through OnExitApp_Func when the list is empty, and otherwise calls the
 * top entry with the key it subscribed under. Removing the top entry wakes the one below it.
 * Init_Func must run with layer 0 before Update or any subscribe call, because the lists are
 * created only there.
 */
using System.Collections.Generic;
using Evmeno.FrameWork;
using UnityEngine;

namespace Evmeno.BackKeySystem
{
    /// <summary>
    /// The back key (Escape) goes to the last subscriber, unless something halts it; with no subscriber it
    /// exits the app.
    /// </summary>
    public abstract class BackKey_Manager : Manager_C
    {
        public interface IBackKey
        {
            /// <summary>
            /// Called when this subscriber is the last one again, after the one above it has left.
            /// </summary>
            void ActivateByBackSystem_Func();
            void OnBackByBackSystem_Func(string _key);
        }

        public interface IHalt
        {
            string GetKey { get; }
        }

        private class BackKeyData
        {
            public IBackKey iBackKey;
            public string key;
        }

        private List<BackKeyData> backKeyDataList;
        private List<string> haltKeyList;

        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                backKeyDataList = new List<BackKeyData>();
                haltKeyList = new List<string>();
            }
        }

        private void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
                return;

            if (IsHalted_Func(null))
                return;

            if (backKeyDataList.Count == 0)
            {
                OnExitApp_Func();
                return;
            }

            BackKeyData lastData = backKeyDataList[backKeyDataList.Count - 1];
            lastData.iBackKey.OnBackByBackSystem_Func(lastData.key);
        }

        protected virtual void OnExitApp_Func()
        {
            Application.Quit();
        }

        #region Back
        public void Subscribe_Back_Func(IBackKey _iBackKey, string _key)
        {
            backKeyDataList.Add(new BackKeyData { iBackKey = _iBackKey, key = _key });
        }

        public void Unsubscribe_Back_Func(IBackKey _iBackKey, string _key)
        {
            // Searching from the end removes the newest matching pair, so a subscriber registered
            // twice under one key loses only its later entry.
            int index = backKeyDataList.FindLastIndex(_data => _data.iBackKey == _iBackKey && _data.key == _key);
            if (index < 0)
                return;

            bool isLast = index == backKeyDataList.Count - 1;
            backKeyDataList.RemoveAt(index);

            // Only removing the top entry wakes the next one. With A, B and C subscribed, removing
            // B calls nothing, while removing C calls B's ActivateByBackSystem_Func.
            if (isLast && backKeyDataList.Count > 0)
                backKeyDataList[backKeyDataList.Count - 1].iBackKey.ActivateByBackSystem_Func();
        }

        public bool IsSubscribedKey_Func(string _key) => backKeyDataList.Exists(_data => _data.key == _key);
        #endregion

        #region Halt
        public void Subscribe_Halt_Func(IHalt _iHalt) => haltKeyList.Add(_iHalt.GetKey);

        /// <summary>
        /// Halt keys are plain strings, and List.Remove drops one occurrence. Two halts that share
        /// a key must both unsubscribe before the back key works again.
        /// </summary>
        public void Unsubscribe_Halt_Func(IHalt _iHalt) => haltKeyList.Remove(_iHalt.GetKey);

        /// <summary>
        /// Null asks whether anything halts the back key.
        /// </summary>
        public bool IsHalted_Func(IHalt _iHalt) => _iHalt == null ? haltKeyList.Count > 0 : haltKeyList.Contains(_iHalt.GetKey);
        #endregion
    }
}
