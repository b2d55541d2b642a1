/*
 * Binds a Slider to the music or sound-effect volume multiplier in both directions. Activation
 * sets the slider range from min and max and loads the stored volume without firing events. It
 * then listens for user changes, which are clamped and pushed to SoundSystem_Manager. It also
 * subscribes to the matching music or effects notification so outside changes move the slider
 * silently. Deactivation outside the init pass removes the listener and that same subscription.
 */
using Evmeno.UI;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Evmeno.Option
{
	public abstract class UI_SoundVolumeSlider_Script : UI_Script, IOptionComponent
	{
		//================================================================================
		// Variable(Protected)
		//================================================================================
		[SerializeField]
		protected UI_SoundToggle_Script.SoundType soundType = UI_SoundToggle_Script.SoundType.Bgm;
		[SerializeField]
		[Range(0, 1)]
		private float max = 1f;
		[SerializeField]
		[Range(0, 1)]
		private float min = 0f;
		[SerializeField]
		protected Slider slider = null;

		//================================================================================
		// Function(Public)
		//================================================================================
		// Activate
		//================================================================================
		public override void Activate_Func()
		{
			base.Activate_Func();

			// 초기화
			float volume = (soundType == UI_SoundToggle_Script.SoundType.Bgm)
				? UserSystem_Manager.Instance.GetCommon.GetBgmVolumeMultiple
				: UserSystem_Manager.Instance.GetCommon.GetSfxVolumeMultiple;
			slider.minValue = this.min;
			slider.maxValue = this.max;
			// SetValueWithoutNotify skips onValueChanged, so loading the stored value is not
			// written back. The listener is also added only afterwards.
			slider.SetValueWithoutNotify(volume);
			// 구독
			slider.onValueChanged.AddListener(CallDel_OnChanged_Func);
			if (soundType == UI_SoundToggle_Script.SoundType.Bgm)
			{
				UserSystem_Manager.Instance.GetCommon.Subscribe_Bgm_Func(CallDel_OnBgmChanged_Func, false);
			}
			else
			{
				UserSystem_Manager.Instance.GetCommon.Subscribe_Sfx_Func(CallDel_OnSfxChanged_Func, false);
			}
		}

		// Deactivate
		//================================================================================
		public override void DeactivateDone_Func(bool _isInit = false)
		{
			// 구독 해제
			if (!_isInit)
			{
				slider.onValueChanged.RemoveListener(CallDel_OnChanged_Func);
				// soundType must still hold the value it had at activation, or the wrong
				// subscription is removed and the real one stays.
				if (this.soundType == UI_SoundToggle_Script.SoundType.Bgm)
				{
					UserSystem_Manager.Instance.GetCommon.Unsubscribe_Bgm_Func(CallDel_OnBgmChanged_Func);
				}
				else
				{
					UserSystem_Manager.Instance.GetCommon.Unsubscribe_Sfx_Func(CallDel_OnSfxChanged_Func);
				}
			}

			base.DeactivateDone_Func(_isInit);
		}

		//================================================================================
		// CallBack Function
		//================================================================================
		private void CallDel_OnChanged_Func(float _value)
		{
			// With min 0.2 and max 0.8, a value of 0.9 is written as 0.8.
			_value = Mathf.Clamp(_value, this.min, this.max);
			if (this.soundType == UI_SoundToggle_Script.SoundType.Bgm)
			{
                SoundSystem_Manager.Instance.SetBgmVolumeMultiple_Func(_value);
			}
			else
			{
				SoundSystem_Manager.Instance.SetSfxVolumeMultiple_Func(_value);
			}
		}
		private void CallDel_OnBgmChanged_Func(bool _isOn, float _volume)
		{
			// The silent update keeps CallDel_OnChanged_Func from running again and re-sending the
			// volume just received; the on/off flag is ignored.
			this.slider.SetValueWithoutNotify(_volume);
		}
		private void CallDel_OnSfxChanged_Func(bool _isOn, float _volume)
		{
			// Mirrors the music handler for the effects channel; only the volume is used.
			this.slider.SetValueWithoutNotify(_volume);
		}
	}
}
