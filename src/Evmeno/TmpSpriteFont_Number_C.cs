/*
 * Renders a number as a run of sprite tags, one per decimal digit. The stored string is used as a
 * format string, with {0} replaced by each digit.
 */
using UnityEngine;

namespace Evmeno
{
    public class TmpSpriteFont_Number_C<T> : TmpSpriteFont_C<T>
    {
        public string GetSpriteFontStr_Func(T _key, int _number)
        {
            string str = Evmeno_Library.GetValue_Func(spriteFontStrDic, _key);

            string value = string.Empty;

            // Digits are taken lowest first and each is put in front of the others, so 305 gives
            // 5, then 0, then 3, read as "305". Zero gives one digit.
            while (true)
            {
                int num = _number % 10;

                // 스프라이트 폰트로 문자열 생성
                string spriteFontStr = string.Format(str, num) + value;
                value = spriteFontStr;

                if (10 > _number)
                    break;

                _number = _number / 10;
            }

            return value;
        }
    }
}
