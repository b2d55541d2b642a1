using Newtonsoft.Json;
using UnityEngine;
using Evmeno.UI;
using Evmeno.Example;
using LibraryRemocon.UtilityClassData;

public class ToastKey
{
    public const string BtnContinuousAlarm   = "BtnContinuousAlarm"; //에니메이션 버튼을 연속해서 누를 때 발생함
    public const string AdsFail              = "AdsFail";          //광고 시청 실패
    public const string PurchaseFail         = "PurchaseFail";     //구매 실패
    /// <summary>
    /// The constant's name differs from its value; lookups match the string "AdsRemove", not the
    /// field name.
    /// </summary>
    public const string AdsRemoved           = "AdsRemove";        //광고 제거
    public const string SameLangTypeSelected = "SameLangTypeSelected";
}
