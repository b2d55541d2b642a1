using System;
using Evmeno.FrameWork;
using UnityEngine.Advertisements;

namespace Evmeno.SDK.Ads
{
    /// <summary>
    /// Shows ads through the ad network. An ad the network does not answer as shown counts as not
    /// watched.
    /// </summary>
    public class AdsSystem_Manager : Manager_C
    {
        public static AdsSystem_Manager Instance;

        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                Instance = this;
            }
        }

        /// <summary>
        /// _del gets whether the ad was watched to its end. _onLoadingCallback hears true while the ad
        /// loads and false when it is over. The ad is shown for tutorials and user purchases alike.
        /// </summary>
        public void OnAds_Func(Action<bool> _del, AdType _adType, bool _isGuaranteeTutorial, bool _isUserPurchase, Action<bool> _onLoadingCallback)
        {
            _onLoadingCallback?.Invoke(true);

            Advertisement.Show(_adType.ToString(), _isShown =>
            {
                _onLoadingCallback?.Invoke(false);
                _del?.Invoke(_isShown);
            });
        }
    }
}
