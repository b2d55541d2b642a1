using System;
using UnityEngine;

namespace Evmeno.FrameWork
{
    /// <summary>
    /// A localize key set in the inspector and its text in the current language.
    /// </summary>
    [Serializable]
    public class LczPreviewData
    {
        [SerializeField] private string lczKey;

        public string GetLczKey => lczKey;

        public string GetLczStr => LocalizeSystem_Manager.Instance.GetLcz_Func(lczKey, SystemLanguage.Unknown, true);

        public bool IsValidKey_Func() => Evmeno_Library.IsNullOrWhiteSpace_Func(lczKey) == false;
    }
}
