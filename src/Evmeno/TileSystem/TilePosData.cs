using System;

namespace Evmeno.TileSystem
{
    /// <summary>
    /// A tile's place on the grid: X grows to the right, Y upward.
    /// </summary>
    [Serializable]
    public struct TilePosData
    {
        public int X;
        public int Y;
    }
}
