using UnityEngine;
using Evmeno.DB.TableImporter;

namespace Evmeno.Dialogue
{
    /// <summary>
    /// Lookup by key comes from the base interface; these add sequencing and colour lookup.
    /// </summary>
    public interface IDB_Dialogue : ILibraryDataGroup<IDialogueData>
    {
        /// <summary>
        /// 다음 대사가 있는지 확인 후 있으면 대사를 리턴합니다.
        /// </summary>
        bool TryGetNextData_Func(IDialogueData _endIData, out IDialogueData _nextIData);

        /// <summary>
        /// 대사 색상코드를 얻습니다.
        /// </summary>
        bool TryGetColorCode_Func(string _str, out string _hexColor);
    }
}
