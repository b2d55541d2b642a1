/*
 * Looks up sorting layer IDs by name through a static dictionary that is created on first use.
 * SortingLayer.NameToID is given to GetValue_Func as the source of the value for a name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evmeno {
    public static class SortingLayer_C {
        // SortingLayer.ID
        private static Dictionary<string, int> nameToIdDic;

        public static int NameToID_Func(string _layerStr) {
            if (nameToIdDic == null)
                nameToIdDic = new Dictionary<string, int>();

            return nameToIdDic.GetValue_Func(_layerStr, () => SortingLayer.NameToID(_layerStr));

        }
    }
}
