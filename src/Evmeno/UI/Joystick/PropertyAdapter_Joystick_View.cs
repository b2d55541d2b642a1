/*
 * Names the view class for the joystick adapter and exposes the stick object, the stick and
 * background rects, and a radius taken from the background's size.
 */
using Evmeno.Example;
using UnityEngine;
using LibraryRemocon.UtilityClassData;

namespace Evmeno.UI.Joystick
{
    public class PropertyAdapter_Joystick_View : PropertyAdapter
    {
        public GameObject stickGroupObj;
        public RectTransform stickRtrf;
        public RectTransform bgRtrf;

        public override string GetLibraryClassType => JoystickSystemData.Instance.GetUiClassNameStr_View;

        /// <summary>
        /// Half the background's height, not its width; for example a 200 by 160 background gives a
        /// radius of 80.
        /// </summary>
        public float GetRadius => bgRtrf.sizeDelta.y * 0.5f;
    }
}
