/*
 * Flags for table column types, each member a single bit except Undefined and List; List joins the
 * five list bits, so (type & List) != 0 matches any list type.
 */
using System;
using UnityEngine;

namespace Evmeno.DB.TableImporter
{
    [Flags]
    // ReSharper disable InconsistentNaming
    public enum ColumnType
    {
        Undefined = 0,
        /// <summary>
        /// 2 is 1 &lt;&lt; 1; no member uses bit 0 (value 1).
        /// </summary>
        Bool = 2,
        Int = 1 << 2,
        Float = 1 << 3,
        String = 1 << 4,
        List_Bool = 1 << 5,
        List_Int = 1 << 6,
        List_Float = 1 << 7,
        List_String = 1 << 8,
        /// <summary>
        /// 8192 is 1 &lt;&lt; 13, the bit between Infinite and DateTime.
        /// </summary>
        List_Infinite = 8192,
        List = List_Bool | List_Int | List_Float | List_String | List_Infinite,
        Asset = 1 << 9,
        Enum = 1 << 10,
        Nested = 1 << 11,
        Infinite = 1 << 12,
        DateTime = 1 << 14,
        DateTimeTick = 1 << 15
    }
}
