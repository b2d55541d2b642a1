/*
 * Wraps a stage key string in a serializable field whose GetData looks the key up in
 * DataBase_Manager's stage table, and which converts implicitly to its raw string.
 */
using System;
using Evmeno;
using Evmeno.FrameWork;
using Sirenix.OdinInspector;
using UnityEngine;



namespace VirtuosoChallenge
{
    [Serializable]
    public class StageKey : Evmeno.FrameWork.TableDataKeyDropdown
    {
        [SerializeField] private string key;
        public string GetKey => key;

        // 키에 해당하는 Stage 데이터 조회
        public StageData GetData 
        {
            get
            {
                DataBase_Manager.Instance.GetStage.TryGetData_Func(key, out var data);
                return data;
            }
        }



        public StageKey(string _keyStr = null)
        {
            key = _keyStr;
        }

        public static implicit operator string(StageKey _key) 
        { 
            // This dereferences _key, so converting a null StageKey throws NullReferenceException.
            return _key.key;
        }
    }
}
