/*
 * Plays a one-shot sound effect on the inherited audio source and mutes that source on
 * deactivation. The nested serializable data picks a sound type and an optional volume multiplier,
 * and routes playback through the shared manager singleton instead of this script.
 */
using Evmeno.Sound;
using System;
using UnityEngine;

namespace Evmeno.FrameWork
{
    /// <summary>効果音を再生するスクリプト</summary>
    public class SoundSystem_Sfx_Script : SoundSystem_Script
    {
        /// <summary>スクリプトを有効化する処理</summary>
        public void Activate_Func(Sound_C.SfxData _sfxData, float _volumeMultiple)
        {
            base.Activate_Func();

            // Restores full source volume, since deactivation sets it to zero and would otherwise
            // mute the one-shot.
            audioSource.volume = 1.0f;

            // Negative products clamp to zero; for example, 0.8 times -1 gives 0.
            var volume = Mathf.Max(0.0f, _sfxData.volume * _volumeMultiple);
            audioSource.PlayOneShot(_sfxData.clip, volume);
        }

        /// <summary>スクリプトを無効化する処理</summary>
        public override void Deactivate_Func(bool _isInit = false)
        {
            // Zero source volume also silences any one-shot still playing on this source.
            audioSource.volume = 0.0f;
        }

        /// <summary>効果音データ</summary>
        [Serializable]
        public class SfxData
        {
            [SerializeField] SfxType sfxType = default;
            [SerializeField] bool isUseVolumeMultiple = false;
            /// <summary>
            /// Used only when the flag above is set; otherwise GetVolumeMultiple yields 1.
            /// </summary>
            [SerializeField] float volumeMultiple = 1.0f;

            /// <summary>効果音種類を取得</summary>
            public SfxType GetSfxType => sfxType;
            /// <summary>有効か調べる</summary>
            public bool IsValid => sfxType.ID != 0;
            /// <summary>音量の倍率</summary>
            public float GetVolumeMultiple => !isUseVolumeMultiple ? 1.0f : volumeMultiple;

            /// <summary>効果音を再生する</summary>
            public void PlaySfx_Func()
            {
                var soundSystemManager = SoundSystem_Manager.Instance;
                // Playback is delegated to the manager by type, not played from this data.
                soundSystemManager.PlaySfx_Func(sfxType, GetVolumeMultiple);
            }
        }
    }
}
