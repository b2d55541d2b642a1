/*
 * Decides how a purchase button is paid for and carries out that payment, through wealth, an
 * in-app product or a rewarded ad. Init_Func reads an IPurchase and stores one chosen route in
 * purchaseData. A wealth cost wins over options; otherwise the first applicable in-app or ads
 * option in array order is used. Activate_Func fills the cost, reward and name labels from that
 * stored route. OnPurchase_Func sends the purchase to the wealth, in-app or ads manager for that
 * route and reports a PurchaseResult. purchaseData must therefore be set, by Init_Func or in the
 * inspector, before Activate_Func or a purchase runs.
 */
using TMPro;
using UnityEngine;
using Evmeno;
using Sirenix.OdinInspector;
using Evmeno.FrameWork;
using Evmeno.SDK.Ads;
using Evmeno.SDK.Purchase;

namespace Evmeno.Purchase
{
    public static class Extension_C
    {
        /// <summary>
        /// Succeeds only when the purchase names a wealth type other than None, and then copies
        /// that type and GetCost into _costData. On failure _costData stays default and false is
        /// returned.
        /// </summary>
        public static bool TryGetWealthCostData_Func<T>(this IPurchase<T> _iPurchase, out CostData<T> _costData)
        {
            _costData = default;

            WealthType _wealthType = _iPurchase.GetWealthType;

            if (_wealthType != WealthType.None)
            {
                _costData.wealthType = _wealthType;
                _costData.cost = _iPurchase.GetCost;

                return true;
            }

            return false;
        }
    }

    public interface IInappOptionData : IOptionData
    {
        IInappData GetInappData { get; }

        /// <summary>
        /// Default interface implementation that fixes the option type to Inapp, so implementers
        /// only supply the in-app data.
        /// </summary>
        PurchaseOptionType IOptionData.GetOptionType { get { return PurchaseOptionType.Inapp; } }
    }

    public interface IAdsOptionData : IOptionData
    {
        AdType GetAdType { get; }

        /// <summary>
        /// Default interface implementation that fixes the option type to Ads, so implementers only
        /// supply the ad type.
        /// </summary>
        PurchaseOptionType IOptionData.GetOptionType { get { return PurchaseOptionType.Ads; } }
    }

    public abstract class PurchaseBtn_Script<T> : MonoBehaviour
    {
        /// <summary>
        /// The payment route in use. It can be set in the inspector, and Init_Func overwrites it
        /// only when it finds a route to apply.
        /// </summary>
        [SerializeField] protected PurchaseTypeData<T> purchaseData = default;
        /// <summary>
        /// Optional labels: Activate_Func skips any that are null.
        /// </summary>
        [SerializeField] private TextMeshProUGUI rewardTmp;
        [SerializeField] private TextMeshProUGUI costTmp;
        [SerializeField] private TextMeshProUGUI nameTmp;

        /// <summary>
        /// Source used by the parameterless Init_Func. Buttons that are given their IPurchase at
        /// runtime call the overload instead.
        /// </summary>
        protected abstract IPurchase<T> GetIPurchase { get; }
        protected abstract string GetCostStr_Func(T _cost);


        public PurchaseTypeData<T> GetPurchaseData => purchaseData;
        public CostData<T> GetCostData => purchaseData.costData;
        public string GetInappKey => purchaseData.inappKey;
        public AdType GetAdType => purchaseData.adType;
        /// <summary>
        /// Localization key for the cost label on ad-paid buttons. Subclasses may override it.
        /// </summary>
        protected virtual string GetAdsLczKey => "!광고";


        #region Init
        //버튼이 고정된 경우 이 Init_Func를 사용하면 되지만 패키지 상점 버튼처럼 많은 종류의 버튼이 같은 내용을 등장시킬 경우는 Init_Func(IPurchase<T> _iPurchase)를 사용해주십시오.
        public virtual void Init_Func()
        {
            IPurchase<T> _iPurchase = GetIPurchase;

            Init_Func(_iPurchase);
        }

        public void Init_Func(IPurchase<T> _iPurchase)
        {
            IPurchaseOption[] _purchaseOptionArr = _iPurchase.GetPurchaseOptionArr;

            bool _isWealth = _iPurchase.GetWealthType != WealthType.None;
            bool _isInappOption = false;
            bool _isAdsOption = false;


            //GetOptionType의 값은 0이 뜨지 않도록 설정해둔 ENUM의 장점을 활용하여 이처럼 쓰이게 설정한다.
            if (_purchaseOptionArr.IsHave_Func() && _purchaseOptionArr[0] != null && _purchaseOptionArr[0].GetOptionType != PurchaseOptionType.None)
            {
                // Only sets the two option flags. The guard above lets it run only when the first
                // entry exists and has a type other than None.
                foreach (IPurchaseOption _iOption in _purchaseOptionArr)
                {
                    if (_iOption.GetOptionType == PurchaseOptionType.Inapp)
                    {
                        _isInappOption = true;
                    }
                    else if (_iOption.GetOptionType == PurchaseOptionType.Ads)
                    {
                        _isAdsOption = true;
                    }
                }
            }


            //wealth는 최고 우선순위로 적용되며 빈칸은 NONE이다.
            int _setCount = 0;

            if (_isWealth) _setCount++;
            if (_isInappOption) _setCount++;
            if (_isAdsOption) _setCount++;

            if (1 < _setCount)
            {
                string _str = "";

                if (_isWealth) _str += "재화 ";
                if (_isInappOption) _str += "인앱 ";
                if (_isAdsOption) _str += "광고 ";
            }


            // Becomes true as soon as one route has been taken, which ends the option loop below.
            bool _isApply = false;

            // Wealth has top priority: when a wealth type is set, the options are never examined
            // and purchaseData becomes a Wealth route carrying that cost.
            if (_iPurchase.TryGetWealthCostData_Func(out CostData<T> _costData))
            {
                _isApply = true;
                purchaseData = new PurchaseTypeData<T>() { purchaseType = PurchaseType.Wealth, costData = _costData };

                //재화에 해당하는 Purchase형식은 따로 다른 데이터를 가져오는 것이 아닌 CostData<T>가 곧 구매 대상의 수치이자 금액 정보를 말하는 것이니 재화의 금액으로 구매 버튼의 수치정보를 가져올 수 있도록 한다.
            }
            else if (_purchaseOptionArr != null)
            {
                // Options are tried in array order. For example, with [Ads, Inapp] the ads option
                // is applied and the loop stops right after it.
                foreach (IPurchaseOption _iOption in _purchaseOptionArr)
                {
                    IOptionData _optionData = _iOption.GetOptionData;
                    PurchaseOptionType _optionType = _iOption.GetOptionType;

                    switch (_optionType)
                    {
                        case PurchaseOptionType.Inapp:
                            // An Inapp-typed option whose data is not IInappOptionData is passed
                            // over, and the loop goes on to the next option.
                            if (_optionData is IInappOptionData _inappOption)
                            {
                                _isApply = true;

                                string _inappKey = _inappOption.GetInappData.GetKey;

                                // With a blank key the option still counts as applied and stops
                                // the loop, but purchaseData keeps whatever value it had before.
                                if (_inappKey.IsNullOrWhiteSpace_Func() == false)
                                {
                                    purchaseData = new PurchaseTypeData<T>() { purchaseType = PurchaseType.Inapp, inappKey = _inappKey };
                                }
                            }
                            break;

                        case PurchaseOptionType.Ads:
                            if (_optionData is IAdsOptionData _adsOption)
                            {
                                _isApply = true;
                                // Stores the ad type that OnPurchase_Ads_Func later hands to the
                                // ads manager.
                                purchaseData = new PurchaseTypeData<T>() { purchaseType = PurchaseType.Ads, adType = _adsOption.GetAdType };
                            }
                            break;
                    }

                    if (_isApply)//우선순위에 맞추어 리스트에서 옵션 중에서 먼저나온 옵션을 적용한다.
                    {
                        break;
                    }
                }
            }
        }
        #endregion


        #region Activate
        /// <summary>
        /// Refreshes the labels from purchaseData, so it must run after Init_Func whenever the
        /// route changes.
        /// </summary>
        public virtual void Activate_Func()
        {
            if(costTmp != null)
            {
                costTmp.text = GetCostStr_Func();
            }
            
            // The base TryGetRewardStr_Func and TryGetNameLczStr_Func return false, so these
            // labels keep their scene text unless a subclass overrides them.
            if(rewardTmp != null && TryGetRewardStr_Func(out string _rewardStr))
            {
                rewardTmp.text = _rewardStr;
            }

            if(nameTmp != null && TryGetNameLczStr_Func(out string _nameLczStr))
            {
                nameTmp.text = _nameLczStr;
            }
        }

        /// <summary>
        /// Adapter that reports true when the result has the Success flag set, using HasFlag, so a
        /// combined value containing Success also counts. A null callback stays null.
        /// </summary>
        public void OnPurchase_Func(System.Action<bool> _del = null)
        {
            OnPurchase_Func(_del == null ? null : (System.Action<PurchaseResult>)(_result => _del(_result.HasFlag(PurchaseResult.Success))));
        }

        /// <summary>
        /// A purchaseType other than the three handled routes reports Fail at once.
        /// </summary>
        public virtual void OnPurchase_Func(System.Action<PurchaseResult> _del)
        {
            switch (purchaseData.purchaseType)
            {
                case PurchaseType.Wealth:
                    OnPurchase_Wealth_Func(_del);
                    break;

                case PurchaseType.Inapp:
                    OnPurchase_Inapp_Func(_del);
                    break;

                case PurchaseType.Ads:
                    OnPurchase_Ads_Func(_del);
                    break;

                default:
                    _del?.Invoke(PurchaseResult.Fail);
                    break;
            }
        }


        private void OnPurchase_Wealth_Func(System.Action<PurchaseResult> _del)
        {
            // Casts the wealth store to the Wealth_C typed by T and spends the stored cost with
            // force spend and socket enabled and the alarm off. The boolean from TryOnSpend_Func
            // is mapped to Success or Fail.
            PurchaseResult _result = (UserSystem_Manager.Instance.GetWealth as UserSystem_Manager.Wealth_C<WealthType, T>).TryOnSpend_Func(purchaseData.costData.wealthType, purchaseData.costData.cost, _isAlarm: false, _isSocket: true, _isForceSpend: true) ? PurchaseResult.Success : PurchaseResult.Fail;

            _del(_result);
        }

        private void OnPurchase_Inapp_Func(System.Action<PurchaseResult> _del)
        {
            // Resolves the key stored by Init_Func into in-app data. The in-app manager then runs
            // the purchase and passes its own PurchaseResult through.
            DataBase_Manager.Instance.GetInapp_C.TryGetData_Func(purchaseData.inappKey, out IInappData _iInappData);

            InAppSystem_Manager.Instance.OnPurchase_Func(_iInappData, _del == null ? null : ((PurchaseResult _result) => _del(_result)));
        }

        private void OnPurchase_Ads_Func(System.Action<PurchaseResult> _del)
        {
            // Shows an ad of the stored type as a user purchase without a loading callback. The
            // ad's success flag is mapped to Success or Fail.
            AdsSystem_Manager.Instance.OnAds_Func(
            _isSuccess =>
            {
                PurchaseResult _result = _isSuccess ? PurchaseResult.Success : PurchaseResult.Fail;

                _del(_result);
            },
            _adType : purchaseData.adType,
            _isGuaranteeTutorial : false,
            _isUserPurchase : true,
            _onLoadingCallback : null);

        }

        /// <summary>
        /// Cost label text for the current route. Wealth uses the subclass formatter, Inapp uses
        /// the localized price from the in-app manager, and Ads uses the localized GetAdsLczKey
        /// text.
        /// </summary>
        public string GetCostStr_Func()
        {
            switch (purchaseData.purchaseType)
            {
                case PurchaseType.Wealth://재화의 경우에는 구매 패키지가 아닌 구매 오브젝트에 재화 정보를 토대로 삼기 때문에 구매비용 표시의 Str을 가져오도록 한다.
                    return GetCostStr_Func(purchaseData.costData.cost);

                case PurchaseType.Inapp:
                    return InAppSystem_Manager.Instance.GetLczPriceStr_Func(purchaseData.inappKey);

                case PurchaseType.Ads:
                    return LocalizeSystem_Manager.Instance.GetLcz_Func(GetAdsLczKey, _isAutoAddLczIcon: true);
            }


            // Fallback text for a None or unknown route.
            return "!알 수 없음";
        }

        /// <summary>
        /// Hook for a reward label. Returning true makes Activate_Func write the string.
        /// </summary>
        public virtual bool TryGetRewardStr_Func(out string _rewardStr)
        {
            _rewardStr = default;

            return false;
        }

        /// <summary>
        /// Hook for a name label. Returning true makes Activate_Func write the string.
        /// </summary>
        public virtual bool TryGetNameLczStr_Func(out string _nameLczStr)
        {
            _nameLczStr = default;

            return false;
        }

        //PurchaseBtn_Script의 구매 클릭시 실행될 메소드
        public void CallBtn_Purchase_Func()
        {
            // Button entry point. It runs the purchase for the current route and delivers the
            // result to the CallDel_Func hook.
            OnPurchase_Func(CallDel_Func);
        }

        //PurchaseBtn_Script의 구매 완료시 실행될 메소드
        protected virtual void CallDel_Func(PurchaseResult _result)
        {

        }
        #endregion
    }
}
