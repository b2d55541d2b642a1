using UnityEngine;

namespace Evmeno.TagDictionary
{
    /// <summary>
    /// 태그 딕셔너리 인터페이스입니다.
    /// </summary>
    public interface ITagDic<KeyType>
    {
        /// <summary>
        /// Returns the keys used as tags.
        /// </summary>
        KeyType[] GetTagKey_Func();
    }
}
