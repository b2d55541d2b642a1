// Stand-in for the ad network (Unity Ads): no ad is loaded or shown. Every show answers not shown; only a test may
// set isShown (EngineLoop.Reset puts it back).
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isShown;

        static Advertisement()
        {
            EngineLoop.Resetting += () => isShown = false;
        }

        public static void Show(string _placementId, Action<bool> _onShownDel) => _onShownDel(isShown);
    }
}
