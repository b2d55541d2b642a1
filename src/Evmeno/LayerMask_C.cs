using System.Collections.Generic;
using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// Layer bit helpers and the masks the game stores under a key.
    /// </summary>
    public static class LayerMask_C
    {
        private static Dictionary<string, int> layerKeyDic = new Dictionary<string, int>();

        /// <summary>
        /// Drops every stored mask.
        /// </summary>
        public static void Init_Func() => layerKeyDic = new Dictionary<string, int>();

        /// <summary>
        /// One bit per layer number, e.g. layers 8 and 10 give 1280.
        /// </summary>
        public static int GetBitLayer_Func(int[] _layerArr)
        {
            int bitLayer = 0;
            foreach (int layer in _layerArr) bitLayer |= 1 << layer;
            return bitLayer;
        }

        public static void SetLayerKey_Func(string _key, int _bitLayer) => layerKeyDic[_key] = _bitLayer;

        /// <summary>
        /// True when the mask has any of the given bits; never for 0.
        /// </summary>
        public static bool IsContain_Func(LayerMask _layerMask, int _bitLayer) => (_layerMask.value & _bitLayer) != 0;
    }
}
