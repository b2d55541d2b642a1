/*
 * Constant widths for dropdown labels (125) and values (0).
 */
using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// 드랍다운의 정의입니다.
    /// </summary>
    public static class DropdownDefine
    {
        public const float LabelWidth = 125.0f;
        public const float ValueWidth = 0.0f;
    }
}
