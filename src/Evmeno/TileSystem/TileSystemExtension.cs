/*
 * Extension methods that give the single step direction from one tile toward a target tile. A
 * larger target X means Right and a larger target Y means Up. When the X and Y distances are
 * equal, one of the two axis directions is picked at random.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Evmeno.TileSystem
{
    public static class TileSystemExtension
    {
        public static DirectionType GetDir_Func(this TilePosData _tilePosData, TilePosData _targetTilePosData)
        {
            return GetDir_Func(_tilePosData, _targetTilePosData.X, _targetTilePosData.Y);
        }

        /// <summary>
        /// Chooses the axis with the larger distance. For example, from (5,2) to (2,3), addX is 3
        /// and addY is -1, so absX 3 beats absY 1 and the result is Left.
        /// </summary>
        public static DirectionType GetDir_Func(this TilePosData _tilePosData, int _targetX, int _targetY)
        {
            int _addX = _tilePosData.X - _targetX;
            int _addY = _tilePosData.Y - _targetY;
            float _absX = Math.Abs(_addX);
            float _absY = Math.Abs(_addY);

            // Same tile: no direction.
            if(_absX == 0 && _absY == 0)
            {
                return DirectionType.None;
            }

            // Exact diagonal. For example, from (0,0) to (2,2) the result is Up or Right, chosen
            // by Random_C.IsRandom_Func(0.5f).
            if (_absX == _absY)
            {
                if (_tilePosData.X < _targetX)
                {
                    if (_tilePosData.Y >= _targetY)
                    {
                        return Random_C.IsRandom_Func(0.5f) ? DirectionType.Down : DirectionType.Right;
                    }
                    else
                    {
                        return Random_C.IsRandom_Func(0.5f) ? DirectionType.Up : DirectionType.Right;
                    }
                }
                else
                {
                    if (_tilePosData.Y >= _targetY)
                    {
                        return Random_C.IsRandom_Func(0.5f) ? DirectionType.Down : DirectionType.Left;
                    }
                    else
                    {
                        return Random_C.IsRandom_Func(0.5f) ? DirectionType.Up : DirectionType.Left;
                    }
                }
            }
            else if (_addY == 0 || _absY < _absX)
            {
                if (0 < _addX)
                {
                    return DirectionType.Left;
                }
                else
                {
                    return DirectionType.Right;
                }
            }
            else if (_addX == 0 || _absX < _absY)
            {
                if (0 < _addY)
                {
                    return DirectionType.Down;
                }
                else
                {
                    return DirectionType.Up;
                }
            }

            return DirectionType.None;
        }
    }

}
