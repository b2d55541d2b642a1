using System.Collections.Generic;

///<summary>Key 이중화를 해주는 Class(2차 Key는 1차 Key에 종속되어있음)</summary>
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// Reading a missing key adds an empty inner dictionary, so a read changes Count. The new
    /// indexer is only used through this type, and it has no setter.
    /// </summary>
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (ContainsKey(key) == false)//키가 없으면 잠재적 예외 방지를 위해 임시 생성
            {
                Add(key, new Dictionary<T2, T3>());
            }

            TryGetValue(key, out Dictionary<T2, T3> value);
            return value;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        // Unlike the indexer, this check never adds an entry.
        _ = TryGetValue(key1, out Dictionary<T2, T3> value);

        if (value == null)
        {
            return false;
        }

        return value.ContainsKey(key2);
    }
}
