/*
 * Returns the tag stored for a key unchanged, with no digit formatting. A missing key yields
 * whatever Evmeno_Library.GetValue_Func returns.
 */
using UnityEngine;

namespace Evmeno
{
    public class TmpSpriteFont_Symbol_C<T> : TmpSpriteFont_C<T>
    {
        public string GetSpriteFontStr_Func(T _key)
        {
            string str = Evmeno_Library.GetValue_Func(spriteFontStrDic, _key);

            // 스프라이트 폰트로 문자열 생성
            string spriteFontStr = str;

            return spriteFontStr;
        }
    }
}
