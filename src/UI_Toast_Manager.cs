using System;
using Evmeno.FrameWork;
using Evmeno.UI;
using UnityEngine;

/// <summary>
/// Shows short messages in the toast.
/// </summary>
public class UI_Toast_Manager : Manager_C
{
    public static UI_Toast_Manager Instance;

    [SerializeField] UI_BaseToast_Script toastClass;

    public override void Init_Func(int _layer)
    {
        if (_layer == 0)
        {
            Instance = this;
        }

        toastClass.Init_Func(_layer);
    }

    /// <summary>
    /// With _isLcz the content is a localize key; a key the table lacks is shown as it is. _doneDel
    /// runs when the toast has hidden.
    /// </summary>
    public void Activate_WithContent_Func(string _contentStr, Action _doneDel = null, bool _isLcz = true)
    {
        string contentStr = _isLcz ? LocalizeSystem_Manager.Instance.GetLcz_Func(_contentStr, SystemLanguage.Unknown, true) : _contentStr;

        toastClass.Activate_WithContent_Func(contentStr, _doneDel);
    }
}
