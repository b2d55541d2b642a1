using UnityEngine;

namespace Evmeno.TileSystem
{
    /// <summary>
    /// 길 타입 입니다.
    /// </summary>
    public enum WayType
    {
        //	무
        None = 0,
        //	측면(가로)
        Side = 10,
        //	출입(세로)
        Exid = 20,
    }
}
