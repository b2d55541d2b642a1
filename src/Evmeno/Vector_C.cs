/*
 * Makes a random 2D vector whose x and y are drawn independently from the same range: 0 to _value,
 * or -_value to _value for Minus.
 */
using UnityEngine;

namespace Evmeno {
    public static class Vector_C {
        public static Vector2 GetRand_Func(float _value, RandMinType _randMinType = RandMinType.Zero) {
            float _minValue = 0;
            // None and any unlisted value behave the same as Zero, using 0 as the minimum.
            switch (_randMinType) {
                case RandMinType.Zero:
                    _minValue = 0;
                    break;
                case RandMinType.Minus:
                    _minValue = -_value;
                    break;
                case RandMinType.None:
                    _minValue = 0;
                    break;
                default:
                    _minValue = 0;
                    break;
            }

            float xValue = Random_C.Random_Func(_minValue, _value);
            float yValue = Random_C.Random_Func(_minValue, _value);

            return new Vector2(xValue, yValue);
        }

        public enum RandMinType {
            None,
            Zero,
            Minus
        };
    }
}
