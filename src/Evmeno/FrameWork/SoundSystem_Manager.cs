using System.Collections.Generic;
using Evmeno.Sound;
using UnityEngine;

namespace Evmeno.FrameWork
{
    /// <summary>
    /// Plays the BGM on one looping AudioSource and the effects through the sfx script, following the user's
    /// sound settings (on-off and volume) and a runtime BGM rate.
    /// </summary>
    public abstract class SoundSystem_Manager : Manager_C
    {
        public static SoundSystem_Manager Instance;

        [SerializeField] private AudioSource bgmAudioSource;
        [SerializeField] private SoundSystem_Sfx_Script sfxScript;
        [SerializeField] private Dictionary<BgmType, AudioClip> bgmClipDic = new Dictionary<BgmType, AudioClip>();
        [SerializeField] private Dictionary<SfxType, Sound_C.SfxData> sfxDataDic = new Dictionary<SfxType, Sound_C.SfxData>();

        private BgmType currentBgmType = BgmType.None;
        private float bgmRuntimeRate = 1f;

        /// <summary>
        /// Layer 0 readies the sources; layer 1 follows the user's settings, loaded on layer 0.
        /// </summary>
        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                Instance = this;

                bgmAudioSource.loop = true;
                sfxScript.Init_Func();
            }
            else if (_layer == 1)
            {
                UserSystem_Manager.Instance.GetCommon.Subscribe_Bgm_Func(CallDel_BgmChanged_Func, true);
                UserSystem_Manager.Instance.GetCommon.Subscribe_Sfx_Func(CallDel_SfxChanged_Func, true);
            }
        }

        /// <summary>
        /// With _isContinueSame, a BGM already playing goes on instead of starting over.
        /// </summary>
        public void PlayBgm_Func(BgmType _bgmType, bool _isContinueSame = false)
        {
            if (_isContinueSame && currentBgmType.Equals(_bgmType) && bgmAudioSource.isPlaying)
                return;

            currentBgmType = _bgmType;
            bgmAudioSource.Stop();

            if (!bgmClipDic.TryGetValue(_bgmType, out AudioClip clip))
                return;

            bgmAudioSource.clip = clip;
            bgmAudioSource.Play();
        }

        public void OffCurrentBgm_Func()
        {
            currentBgmType = BgmType.None;
            bgmAudioSource.Stop();
        }

        /// <summary>
        /// Plays at the effect's volume times _volumeMultiple times the user's effect volume.
        /// </summary>
        public void PlaySfx_Func(SfxType _sfxType, float _volumeMultiple = 1f)
        {
            if (!sfxDataDic.TryGetValue(_sfxType, out Sound_C.SfxData sfxData))
                return;

            sfxScript.Activate_Func(sfxData, _volumeMultiple * UserSystem_Manager.Instance.GetCommon.GetSfxVolumeMultiple);
        }

        public void SetBgm_Func(bool _isOn) => UserSystem_Manager.Instance.GetCommon.SetBgm_Func(_isOn, true, true);

        public void SetSfx_Func(bool _isOn) => UserSystem_Manager.Instance.GetCommon.SetSfx_Func(_isOn, true, true);

        public void SetBgmVolumeMultiple_Func(float _volume) => UserSystem_Manager.Instance.GetCommon.SetBgmVolumeMultiple_Func(_volume, true, true);

        public void SetSfxVolumeMultiple_Func(float _volume) => UserSystem_Manager.Instance.GetCommon.SetSfxVolumeMultiple_Func(_volume, true, true);

        /// <summary>
        /// A rate on top of the user's BGM volume (1 = full), e.g. lowered while a stage plays.
        /// </summary>
        public void SetBgmRuntime_Func(float _rate)
        {
            bgmRuntimeRate = _rate;
            bgmAudioSource.volume = UserSystem_Manager.Instance.GetCommon.GetBgmVolumeMultiple * bgmRuntimeRate;
        }

        private void CallDel_BgmChanged_Func(bool _isOn, float _volume)
        {
            bgmAudioSource.mute = !_isOn;
            bgmAudioSource.volume = _volume * bgmRuntimeRate;
        }

        private void CallDel_SfxChanged_Func(bool _isOn, float _volume)
        {
            sfxScript.SetOn_Func(_isOn);
        }
    }
}
