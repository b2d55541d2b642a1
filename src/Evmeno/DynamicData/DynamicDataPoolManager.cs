using System;
using System.Collections.Generic;

namespace Evmeno.DynamicData
{
    /// <summary>
    /// Reuses DynamicData objects and their value holders. Despawned objects wait here until the
    /// next Spawn of their kind. Locked, because finalizers hand objects back from their own
    /// thread.
    /// </summary>
    public class DynamicDataPoolManager
    {
        public static readonly DynamicDataPoolManager Instance = new DynamicDataPoolManager();

        private readonly Stack<DynamicData> dataPool = new Stack<DynamicData>();
        private readonly Dictionary<Type, Stack<DynamicValue>> valuePoolDic = new Dictionary<Type, Stack<DynamicValue>>();

        public DynamicData Spawn_Func(string _dataKey)
        {
            lock (this)
            {
                if (0 < dataPool.Count) return dataPool.Pop();
            }
            return new DynamicData(_dataKey);
        }

        public void DespawnData_Func(DynamicData _data)
        {
            lock (this)
            {
                if (dataPool.Contains(_data) == false) dataPool.Push(_data);
            }
        }

        /// <summary>
        /// A holder of type T, pooled or new, with its key set.
        /// </summary>
        public T SpawnValue_Func<T>(string _key) where T : DynamicValue, new()
        {
            T value = null;
            lock (this)
            {
                if (valuePoolDic.TryGetValue(typeof(T), out var pool) && 0 < pool.Count) value = (T)pool.Pop();
            }
            if (value == null) value = new T();
            value.key = _key;
            return value;
        }

        public void DespawnValue_Func(DynamicValue _value)
        {
            lock (this)
            {
                Stack<DynamicValue> pool = valuePoolDic.GetValue_Func(_value.GetType(), () => new Stack<DynamicValue>());
                if (pool.Contains(_value) == false) pool.Push(_value);
            }
        }
    }
}
