using System;
using System.Collections.Generic;
using System.Reflection;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Evmeno.DB.TableImporter
{
    /// <summary>
    /// A table asset: its rows in table order, and after Init_Func the same rows by their Key.
    /// </summary>
    [Serializable]
    public class DataGroup_C<T> : SerializedScriptableObject where T : Data_C
    {
        /// <summary>
        /// Every row type has a string field named Key; the rows are looked up by it.
        /// </summary>
        private static readonly FieldInfo KeyField = typeof(T).GetField("Key");

        [SerializeField] protected T[] dataArr;
        /// <summary>
        /// The key column, index for index with dataArr.
        /// </summary>
        [SerializeField] protected string[] kg;

        [NonSerialized] protected Dictionary<string, T> dataDic;

        public T[] GetDataArr => dataArr;
        public int GetDataNum => dataArr == null ? 0 : dataArr.Length;

        public bool TryGetData_Func(string _key, out T _data)
        {
            if (dataDic != null && _key != null && dataDic.TryGetValue(_key, out _data)) return true;
            _data = null;
            return false;
        }

        /// <summary>
        /// Builds the key lookup and initialises the rows, then runs the table's own set-up.
        /// </summary>
        public void Init_Func()
        {
            Init_Library_Func();
            Init_Project_Func();
        }

        /// <summary>
        /// Rows with a blank key are left out of the lookup; for a repeated key the first row wins.
        /// </summary>
        protected virtual void Init_Library_Func()
        {
            dataDic = new Dictionary<string, T>();
            if (dataArr == null) return;
            foreach (T data in dataArr)
            {
                if (data == null) continue;
                data.Init_Func();
                string key = KeyField?.GetValue(data) as string;
                if (Evmeno_Library.IsNullOrWhiteSpace_Func(key) == false && dataDic.ContainsKey(key) == false) dataDic.Add(key, data);
            }
        }

        protected virtual void Init_Project_Func() { }
    }
}
