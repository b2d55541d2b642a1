using UnityEngine;
using Evmeno.DB.TableImporter;
using Evmeno.DB;
using System;


#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Evmeno.FrameWork
{
    [System.Serializable]
    public class Localize_C : DataGroupTemplate
    {
        public const string Str = "Localize_C";
        public const string KrStr = "로컬라이즈";
        
        public override string GetTypeNameStr => Str;

        public string GetLcz_Func(string _lczID, SystemLanguage _languageType)
        {
            return StringBuilder_C.Append_Func("재정의를 해주세요) ", _lczID);
        }
    }   
}
