/*
 * Option panel that passes its lifecycle to child components referenced through CatchInterface
 * wrappers around IOptionComponent. Init and activate run the base class first, then each child in
 * array order. Deactivate-done runs the children first (outside the init pass) and the base class
 * last. The close button deactivates the whole panel.
 */
using Evmeno.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Evmeno.Option
{
	public abstract class UI_Option_Script : UI_Script
	{
        //================================================================================
        // Variable(Private)
        //================================================================================
        [SerializeField]
        private Evmeno.CatchInterface.CatchInterface<IOptionComponent>[] optionComponents = null;

        // Function(Public)
        //================================================================================
        // Init
        //================================================================================
        public override void Init_Func(int _layer)
		{
			base.Init_Func(_layer);

            foreach (var item in optionComponents)
            {
				// Get returns the wrapped IOptionComponent, whose Init_Func, Activate_Func and
				// DeactivateDone_Func are called through the interface.
				item.Get.Init_Func(_layer);
            }
		}

		// Activate
		//================================================================================
		public override void Activate_Func()
		{
			base.Activate_Func();

			foreach (var item in this.optionComponents)
			{
				item.Get.Activate_Func();
			}
		}
		
		// Deactivate
		//================================================================================
		public override void DeactivateDone_Func(bool _isInit = false)
		{
			// 구독 해제
			if (!_isInit)
			{
				foreach (var item in this.optionComponents)
				{
					// _isInit is always false inside this branch, so every child removes its
					// subscriptions.
					item.Get.DeactivateDone_Func(_isInit);
				}
			}

			base.DeactivateDone_Func(_isInit);
		}

		// Event Method
		//================================================================================
		// Close
		//================================================================================
		public void CallBtn_Close_Func()
		{
			// Closing goes through the inherited Deactivate_Func of the panel itself.
			this.Deactivate_Func();
		}
	}
}
