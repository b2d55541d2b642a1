/*
 * Ad test modes: None, Official and UnityCallback, spaced by ten.
 */
using UnityEngine;

namespace Evmeno.SDK.Ads
{
    public enum TestMode
    {
        None,
        Official = 10,
        UnityCallback = 20
    }
}
