/*
 * Reports the toast system's UI class name as this adapter's library class type.
 */
using Evmeno.Example;
using LibraryRemocon.UtilityClassData;
using UnityEngine;

namespace Evmeno.UI
{
    public class PropertyAdapter_UI_Toast : PropertyAdapter
    {
        public override string GetLibraryClassType => ToastSystemData.Instance.GetUiClassNameStr;
    }
}
