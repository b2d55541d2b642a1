/*
 * Builds the user's data once on layer 0, from a test scene's override when one is assigned or
 * else from the save file, and wraps it in Common_C for settings. Common_C and Wealth_C write
 * straight into that same UserData_C instance, call their own delegate chains when asked, and
 * request a non-forced save through SaveSystem_Manager, which writes whatever GetUserData holds.
 * GetWealth is left for a subclass to set.
 */
using System;
using System.Collections.Generic;
using Evmeno.Remocon;
using UnityEngine;

namespace Evmeno.FrameWork
{
    /// <summary>
    /// Holds the user's data: loaded from the save on layer 0 (or taken from a test scene's Test_UserData_C),
    /// with the common settings and the wealth container over it.
    /// </summary>
    public abstract class UserSystem_Manager : Manager_C
    {
        /// <summary>
        /// Set only when Init_Func runs with layer 0, and never cleared here.
        /// </summary>
        public static UserSystem_Manager Instance;

        [SerializeField] private Test_UserData_C testUserData;

        /// <summary>
        /// Null until Init_Func has run on layer 0, so GetUserData and GetCommon return null before
        /// then.
        /// </summary>
        private UserData_C userData;
        private Common_C common;

        public UserData_C GetUserData => userData;
        public Common_C GetCommon => common;

        /// <summary>
        /// The project's Wealth_C; callers cast it to the key and value types they use.
        /// </summary>
        public object GetWealth { get; protected set; }

        /// <summary>
        /// A fresh save model of the project's type; the save file is read into it.
        /// </summary>
        protected abstract UserData_C CreateUserData_Func();

        /// <summary>
        /// SaveSystem_Manager must be initialised before this on layer 0.
        /// </summary>
        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                Instance = this;

                // A test scene's override wins and the save file is not read at all; since
                // Save_Func writes GetUserData, the next save that goes through puts this test
                // data into the file.
                userData = testUserData != null
                    ? testUserData.GetUserData_Func()
                    : SaveSystem.SaveSystem_Manager.Instance.Load_Func(CreateUserData_Func());

                // A model with no stored language gets the default chosen here; the change lives
                // only in memory until some later save writes it.
                if (userData.langType == SystemLanguage.Unknown)
                    userData.langType = LocalizeSystem_Manager.GetDefaultLangType_Func(null);

                // Common_C keeps this same reference, so every setter below edits the model that
                // Save_Func serializes.
                common = new Common_C(userData);
                // Applies the stored window mode at startup; later changes go through
                // SetFullScreen_Func, which sets both the model and the screen.
                Screen.fullScreen = userData.isFullScreen;
            }
        }

        /// <summary>
        /// The user's settings. Each setter stores the value, tells the subscribers when asked and saves when asked.
        /// </summary>
        public class Common_C
        {
            private readonly UserData_C userData;

            /// <summary>
            /// Each chain is invoked only when a setter is called with _isCallDel true; a setter
            /// called with false changes the value silently.
            /// </summary>
            private Action<SystemLanguage> langTypeChangedDel;
            private Action<bool> fullScreenDel;
            private Action<bool, float> bgmDel;
            private Action<bool, float> sfxDel;

            public Common_C(UserData_C _userData)
            {
                userData = _userData;
            }

            public float GetBgmVolumeMultiple => userData.bgmVolumeMultiple;
            public float GetSfxVolumeMultiple => userData.sfxVolumeMultiple;

            #region Language
            public SystemLanguage GetCurrentLangType_Func() => userData.langType;

            public void SetLanguage_Func(SystemLanguage _langType, bool _isCallDel, bool _isSave)
            {
                userData.langType = _langType;

                if (_isCallDel)
                    langTypeChangedDel?.Invoke(_langType);

                if (_isSave)
                    SaveSystem.SaveSystem_Manager.Instance.Save_Func(false);
            }

            /// <summary>
            /// With _isCallNow the subscriber is called at once with the current language.
            /// </summary>
            public void Subscribe_LangTypeChanged_Func(Action<SystemLanguage> _del, bool _isCallNow = true)
            {
                // Nothing stops the same delegate being added twice; it is then called twice per
                // change and needs two unsubscribes. Language subscribers are called at once by
                // default, unlike the other three kinds.
                langTypeChangedDel += _del;

                if (_isCallNow)
                    _del(userData.langType);
            }

            public void Unsubscribe_LangTypeChanged_Func(Action<SystemLanguage> _del) => langTypeChangedDel -= _del;
            #endregion

            #region FullScreen
            public bool GetIsFullScreen_Func() => userData.isFullScreen;

            public void SetFullScreen_Func(bool _isFullScreen, bool _isCallDel, bool _isSave)
            {
                userData.isFullScreen = _isFullScreen;
                Screen.fullScreen = _isFullScreen;

                if (_isCallDel)
                    fullScreenDel?.Invoke(_isFullScreen);

                if (_isSave)
                    SaveSystem.SaveSystem_Manager.Instance.Save_Func(false);
            }

            public void Subscribe_FullScreen_Func(Action<bool> _del, bool _isCallNow = false)
            {
                fullScreenDel += _del;

                if (_isCallNow)
                    _del(userData.isFullScreen);
            }

            public void Unsubscribe_FullScreen_Func(Action<bool> _del) => fullScreenDel -= _del;
            #endregion

            #region Bgm
            public bool GetBgm_Func() => userData.isBgmOn;

            public void SetBgm_Func(bool _isOn, bool _isCallDel, bool _isSave)
            {
                userData.isBgmOn = _isOn;
                // The on/off flag and the volume share one notification carrying both current
                // values, so a subscriber always receives the full pair whichever one changed.
                OnBgmChanged_Func(_isCallDel, _isSave);
            }

            public void SetBgmVolumeMultiple_Func(float _volume, bool _isCallDel, bool _isSave)
            {
                userData.bgmVolumeMultiple = _volume;
                OnBgmChanged_Func(_isCallDel, _isSave);
            }

            /// <summary>
            /// Notifies before saving, so subscribers run even when the save does nothing.
            /// </summary>
            private void OnBgmChanged_Func(bool _isCallDel, bool _isSave)
            {
                if (_isCallDel)
                    bgmDel?.Invoke(userData.isBgmOn, userData.bgmVolumeMultiple);

                if (_isSave)
                    SaveSystem.SaveSystem_Manager.Instance.Save_Func(false);
            }

            public void Subscribe_Bgm_Func(Action<bool, float> _del, bool _isCallNow = false)
            {
                bgmDel += _del;

                if (_isCallNow)
                    _del(userData.isBgmOn, userData.bgmVolumeMultiple);
            }

            public void Unsubscribe_Bgm_Func(Action<bool, float> _del) => bgmDel -= _del;
            #endregion

            #region Sfx
            public bool GetSfx_Func() => userData.isSfxOn;

            public void SetSfx_Func(bool _isOn, bool _isCallDel, bool _isSave)
            {
                userData.isSfxOn = _isOn;
                // Same pattern as the BGM pair: one notification with both the current flag and
                // volume.
                OnSfxChanged_Func(_isCallDel, _isSave);
            }

            public void SetSfxVolumeMultiple_Func(float _volume, bool _isCallDel, bool _isSave)
            {
                userData.sfxVolumeMultiple = _volume;
                OnSfxChanged_Func(_isCallDel, _isSave);
            }

            private void OnSfxChanged_Func(bool _isCallDel, bool _isSave)
            {
                if (_isCallDel)
                    sfxDel?.Invoke(userData.isSfxOn, userData.sfxVolumeMultiple);

                if (_isSave)
                    SaveSystem.SaveSystem_Manager.Instance.Save_Func(false);
            }

            public void Subscribe_Sfx_Func(Action<bool, float> _del, bool _isCallNow = false)
            {
                sfxDel += _del;

                if (_isCallNow)
                    _del(userData.isSfxOn, userData.sfxVolumeMultiple);
            }

            public void Unsubscribe_Sfx_Func(Action<bool, float> _del) => sfxDel -= _del;
            #endregion
        }

        /// <summary>
        /// Quantities of each wealth key, read and written through the save model by the given functions.
        /// </summary>
        public class Wealth_C<TKey, V>
        {
            /// <summary>
            /// Reading, writing and arithmetic are all handed in by the caller, so V can be any
            /// type with a default comparer, such as Infinite, and where the amounts live in the
            /// model stays outside this class.
            /// </summary>
            private readonly Func<TKey, V> getQuantityFunc;
            private readonly Action<TKey, V> setQuantityFunc;
            private readonly Func<V, V, V> addFunc;
            private readonly Func<V, V, V> subtractFunc;

            /// <summary>
            /// Called with the key and its new amount after the amount has been stored.
            /// </summary>
            private Action<TKey, V> quantityChangedDel;

            public Wealth_C(Func<TKey, V> _getQuantityFunc, Action<TKey, V> _setQuantityFunc, Func<V, V, V> _addFunc, Func<V, V, V> _subtractFunc)
            {
                getQuantityFunc = _getQuantityFunc;
                setQuantityFunc = _setQuantityFunc;
                addFunc = _addFunc;
                subtractFunc = _subtractFunc;
            }

            public V GetQuantity_Func(TKey _key) => getQuantityFunc(_key);

            /// <summary>
            /// Sets the amount outright, tells the subscribers and saves.
            /// </summary>
            public void SetQuantity_Func(TKey _key, V _quantity)
            {
                // Unlike earning and spending, this always notifies and always saves.
                OnChanged_Func(_key, _quantity, true, true);
            }

            /// <summary>
            /// _isAlarm tells the subscribers; _isSocket saves.
            /// </summary>
            public void OnEarn_Func(TKey _key, V _value, bool _isAlarm, bool _isSocket)
            {
                // Reads the current amount, adds through the supplied function and stores the
                // result: holding 100 and earning 50 stores addFunc(100, 50), 150 for plain
                // numbers.
                OnChanged_Func(_key, addFunc(GetQuantity_Func(_key), _value), _isAlarm, _isSocket);
            }

            /// <summary>
            /// False, with nothing spent, when the amount is short of the cost. Without _isForceSpend it only
            /// answers whether the cost can be paid.
            /// </summary>
            public bool TryOnSpend_Func(TKey _key, V _cost, bool _isAlarm, bool _isSocket, bool _isForceSpend)
            {
                V quantity = GetQuantity_Func(_key);
                // Uses V's default comparer, so V must be comparable. Holding 30 with a cost of 50
                // returns false and changes nothing; holding 50 with a cost of 50 passes, and a
                // forced spend leaves 0.
                if (Comparer<V>.Default.Compare(quantity, _cost) < 0)
                    return false;

                // Without a forced spend the method returns true while leaving the amount,
                // subscribers and save untouched.
                if (_isForceSpend)
                    OnChanged_Func(_key, subtractFunc(quantity, _cost), _isAlarm, _isSocket);

                return true;
            }

            private void OnChanged_Func(TKey _key, V _quantity, bool _isAlarm, bool _isSocket)
            {
                // The amount is stored before notifying, so a subscriber reading GetQuantity_Func
                // sees the new value, and before saving, so the written file includes it.
                setQuantityFunc(_key, _quantity);

                if (_isAlarm)
                    quantityChangedDel?.Invoke(_key, _quantity);

                if (_isSocket)
                    SaveSystem.SaveSystem_Manager.Instance.Save_Func(false);
            }

            /// <summary>
            /// Unlike the settings subscriptions, there is no immediate call with the current
            /// amount; a subscriber that needs it must read GetQuantity_Func itself.
            /// </summary>
            public void Subscribe_QuantityChanged_Func(Action<TKey, V> _del) => quantityChangedDel += _del;

            public void Unsubscribe_QuantityChanged_Func(Action<TKey, V> _del) => quantityChangedDel -= _del;
        }
    }
}
