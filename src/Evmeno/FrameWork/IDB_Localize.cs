/*
 * Keyed ILczData lookup extended with a TextMeshPro font chosen per SystemLanguage.
 */
using UnityEngine;
using TMPro;

namespace Evmeno.FrameWork
{
    public interface IDB_Localize : DB.TableImporter.ILibraryDataGroup<ILczData>
    {
        /// <summary>
        /// 언어별 폰트를 가져옵니다.
        /// </summary>
        TMP_FontAsset GetLanguageFont_Func(SystemLanguage _langType);
    }
}
