/*
 * Weighted gacha container exposing a total weight and its weighted elements.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Evmeno.WeightedGacha
{
    public interface IWeightedGachaContainer
    {
        int GetTotalWeight { get; }
        IEnumerable<IWeightedGachaElem> GetGachaElemList { get; }
    }
}
