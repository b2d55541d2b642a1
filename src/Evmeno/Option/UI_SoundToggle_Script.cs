/*
 * On/off toggle for either background music or sound effects, chosen by soundType. Activation
 * reads the stored state and hands it to the subclass's OnToggle_Func with the init flag set. A
 * click reads the stored state and inverts it, updates the visuals, then applies the new value
 * through SoundSystem_Manager. It finally plays the on or off sound effect.
 */
using Evmeno.UI;
using Evmeno.Sound;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Evmeno.Option
{
	public abstract class UI_SoundToggle_Script : UI_Script, IOptionComponent
	{
		//================================================================================
		// Variable(Protected)
		//================================================================================
		[SerializeField]
		protected SoundType soundType = SoundType.Bgm;
		/// <summary>
		/// Both feedback sounds default to SfxType.None; subclasses override these properties to
		/// choose the sounds.
		/// </summary>
		protected virtual SfxType GetOnSfxType => SfxType.None;
		protected virtual SfxType GetOffSfxType => SfxType.None;

		//================================================================================
		// Function(Public)
		//================================================================================
		// Activate
		//================================================================================
		public override void Activate_Func()
		{
			base.Activate_Func();

			// 초기화
			bool isOn = (soundType == SoundType.Bgm)
				? FrameWork.UserSystem_Manager.Instance.GetCommon.GetBgm_Func()
				: FrameWork.UserSystem_Manager.Instance.GetCommon.GetSfx_Func();
			// _isInit true marks this as the initial state rather than a user click.
			OnToggle_Func(isOn, true);
		}
		protected abstract void OnToggle_Func(bool _isOn, bool _isInit = false);

		//================================================================================
		// Event Method
		//================================================================================
		// 사운드 온오프 토글
		public void CallBtn_Toggle_Func()
		{
			// Any soundType other than Bgm, including None, is treated as sound effects.
			bool isOn = (soundType == SoundType.Bgm)
				? UserSystem_Manager.Instance.GetCommon.GetBgm_Func()
				: UserSystem_Manager.Instance.GetCommon.GetSfx_Func();
			bool newState = !isOn;
			OnToggle_Func(newState, false);
			// The same Bgm check chooses the target in SoundSystem_Manager, so reading and writing
			// always address the same channel.
			if (soundType == SoundType.Bgm)
			{
				SoundSystem_Manager.Instance.SetBgm_Func(newState);
			}
			else
			{
				SoundSystem_Manager.Instance.SetSfx_Func(newState);
			}

			SfxType sfxType = newState ? GetOnSfxType : GetOffSfxType;
			// The sound picked from the new state plays at volume 1, even when the getter returns
			// SfxType.None.
			SoundSystem_Manager.Instance.PlaySfx_Func(sfxType, 1f);
		}

		/// <summary>
		/// Used by both this toggle and the volume slider to pick a channel. Spaced values: None 0,
		/// Bgm 10, Sfx 20.
		/// </summary>
		public enum SoundType
		{
			None = 0,
			Bgm = 10,
			Sfx = 20,
		}
	}
}
