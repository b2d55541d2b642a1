/*
 * Gacha entry that exposes only an integer weight.
 */
using UnityEngine;

namespace Evmeno.WeightedGacha
{
    public interface IWeightedGachaElem
    {
        int GetWeight { get; }
    }
}
