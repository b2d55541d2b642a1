/*
 * Holds the stage table, four auxiliary data assets and stage audio timings. Each auxiliary asset
 * is used as assigned or, when empty, loaded from Resources by its class name. Project init
 * initializes all four. The layer-order helpers delegate to the layer order asset, and
 * IsOutOfStage_Func compares a stage ID against the last index of the stage array.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using Sirenix.OdinInspector;

using Evmeno;
using Evmeno.DB;
using Evmeno.DB.TableImporter;
using VirtuosoChallenge;

[Serializable]
public class DB_StageDataGroup : DataGroup_C<StageData>
{
    [SerializeField]
    private H1_OvenHiddenStageDataGroup h1OvenHiddenStageData;
    [SerializeField]
    private Stage010PinataGaugeDataGroup stage010PinataGaugeData;
    [SerializeField]
    private Stage012DataGroup stage012Data;
    [SerializeField]
    private StageLayerOrderDataGroup layerOrderData;

    protected override void Init_Project_Func()
    {
        base.Init_Project_Func();

        // Only the oven hidden stage asset is null-checked here. The other three are called
        // directly, so their assets must be found.
        GetH1OvenHiddenStageData?.Init_Project_Func();
        GetStage010PinataGaugeData.Init_Project_Func();
        GetStage012Data.Init_Project_Func();
        GetLayerOrderData.Init_Project_Func();
    }

    public H1_OvenHiddenStageDataGroup GetH1OvenHiddenStageData
    {
        get
        {
            // A null result is not cached, so the load is tried again on each access until it
            // succeeds.
            if (h1OvenHiddenStageData == null)
                h1OvenHiddenStageData = AssetLoad_C.Load_Func<H1_OvenHiddenStageDataGroup>(
                    nameof(H1_OvenHiddenStageDataGroup), AssetLoad_C.LoadType.Resources);
            return h1OvenHiddenStageData;
        }
    }

    public Stage010PinataGaugeDataGroup GetStage010PinataGaugeData
    {
        get
        {
            if (stage010PinataGaugeData == null)
                stage010PinataGaugeData = AssetLoad_C.Load_Func<Stage010PinataGaugeDataGroup>(
                    nameof(Stage010PinataGaugeDataGroup), AssetLoad_C.LoadType.Resources);
            return stage010PinataGaugeData;
        }
    }

    public Stage012DataGroup GetStage012Data
    {
        get
        {
            if (stage012Data == null)
                stage012Data = AssetLoad_C.Load_Func<Stage012DataGroup>(
                    nameof(Stage012DataGroup), AssetLoad_C.LoadType.Resources);
            return stage012Data;
        }
    }

    public StageLayerOrderDataGroup GetLayerOrderData
    {
        get
        {
            if (layerOrderData == null)
                layerOrderData = AssetLoad_C.Load_Func<StageLayerOrderDataGroup>(
                    nameof(StageLayerOrderDataGroup), AssetLoad_C.LoadType.Resources);
            return layerOrderData;
        }
    }

    /// <summary>
    /// Both layer helpers load the layer order asset on demand and then delegate to it.
    /// </summary>
    public int GetLayerOrderStart_Func(StageLayerOrderAreaType _areaType)
    {
        return GetLayerOrderData.GetStartOrder_Func(_areaType);
    }

    public int GetLayerOrder_Func(StageLayerOrderAreaType _areaType, int _addOrder = 0)
    {
        return GetLayerOrderData.GetOrder_Func(_areaType, _addOrder);
    }

    public bool IsOutOfStage_Func(int _stageID)
    {
        // Example: 15 stages give a last index of 14, so ID 15 is out and 14 is in. An empty array
        // gives -1, so every non-negative ID is out.
        int lastStageIndex = dataArr.Length - 1;            
        return lastStageIndex < _stageID;
    }

    /// <summary>
    /// The inspector limits this rate to the range 0 to 1.
    /// </summary>
    [Range(0f, 1f)]
    public float stageBgmDecreaseRate = 0.2f;
    public float bgmVolumeResetDelayWhenNextStageEnter = 1.0f;
    public float stagePrefabCollisionSfxMuteSec = 0.5f;
}
