/*
 * Sends a DynamicData fetched by dyDataKey to a set of receivers on each action, first overwriting
 * its values with the serialized dataArr when that array has entries. Init_Func builds the
 * receiver set from one of two sources: GameObjects carrying IReceiveDyData, or direct interface
 * references. Those receivers go into a pooled list, receivers already wrapped in receiveDyDataArr
 * are dropped, and the rest are appended as new CatchInterface wrappers. Every wrapper is then
 * initialised, so Init_Func must run before the first action for the extra receivers to be
 * reached.
 */
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 동적데이터를 설정된 모듈에게 전송합니다.
/// </summary>
[AddComponentMenu("빨간공/액션모듈/동적데이터 전송")]
public class ActionModule_SendDyData_Script : ActionModule_Script
{
    public const string Str = "동적데이터 전송";


    [UnityEngine.SerializeField] private CatchInterface<IReceiveDyData>[] receiveDyDataArr;
    [UnityEngine.SerializeField] private string dyDataKey;
    [UnityEngine.SerializeField] private DynamicSerializedData[] dataArr;

    [UnityEngine.SerializeField] private IReceiveDyData[] iReceiveDyDataArr;
    [UnityEngine.SerializeField] private GameObject[] receiveDyDataObjArr;

    public override PropComponentType GetComponentType => PropComponentType.SendDyData;

    public override string GetCatchName => Str;

    public override void Init_Func(Prop_Script _propClass)
    {
        base.Init_Func(_propClass);

        // Stays null when neither source yields a receiver, which skips the merge step below.
        List<IReceiveDyData> staticList_I_ReceiveDyData = null;
        // 게임오브젝트로 넘어온 경우
        if (receiveDyDataObjArr.IsHave_Func())
        {
            // The GameObject array takes priority; when it has entries, iReceiveDyDataArr is never
            // read, and objects without an IReceiveDyData component are skipped.
            foreach (var obj in receiveDyDataObjArr)
            {
                if (obj.TryGetComponent(out IReceiveDyData iReceiveDyData))
                {
                    // 준비 잘 되었으면, 
                    staticList_I_ReceiveDyData ??= StaticList<IReceiveDyData>.Get_Func();
                    staticList_I_ReceiveDyData.Add(iReceiveDyData);
                }
            }
        }
        // 스크립트로 넘어온 경우
        else if (iReceiveDyDataArr.IsHave_Func())
        {
            staticList_I_ReceiveDyData ??= StaticList<IReceiveDyData>.Get_Func();
            staticList_I_ReceiveDyData.AddRange(iReceiveDyDataArr);
        }

        // Existing wrappers are scanned backwards and their receivers removed from the pooled
        // list, so a receiver that is both serialized and supplied again is not appended twice.
        if (staticList_I_ReceiveDyData.IsHave_Func())
        {
            // 이미 등록된 리시버 땡
            for (int i = receiveDyDataArr.Length - 1; i >= 0; i--)
            {
                CatchInterface<IReceiveDyData> catchedReceiveInterface = receiveDyDataArr[i];
                if (staticList_I_ReceiveDyData.Contains(catchedReceiveInterface.Get))
                {
                    staticList_I_ReceiveDyData.Remove(catchedReceiveInterface.Get);
                }
            }

            foreach (var item in staticList_I_ReceiveDyData)
            {
                // Each call's result is assigned back, replacing receiveDyDataArr once per added
                // receiver.
                receiveDyDataArr = receiveDyDataArr.GetAdd_Func(new CatchInterface<IReceiveDyData>(item));
            }
        }

        foreach (var item in receiveDyDataArr)
        {
            item.Init_Func();
        }
    }

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        // Fetched by key on every action; the caller's _dyData is not forwarded, and with an empty
        // dataArr the values are left as Get returns them.
        Evmeno.DynamicData.DynamicData dyData = Evmeno.DynamicData.DynamicData.Get(dyDataKey);

        if (dataArr.IsHave_Func())
        {
            dyData.SetValue_Func(dataArr);
        }

        foreach (var item in receiveDyDataArr)
        {
            item.Get.OnSendDyData_Func(dyData);
        }
    }
}
