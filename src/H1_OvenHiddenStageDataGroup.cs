/*
 * Oven hidden stage settings. Instance reaches this asset through the stage group, which loads it
 * on demand, and it exposes the wrong-open reset delay.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class H1_OvenHiddenStageDataGroup : SerializedScriptableObject
{
    [SerializeField]
    private float wrongOpenResetDelaySec = 0.45f;

    public static H1_OvenHiddenStageDataGroup Instance => DataBase_Manager.Instance.GetStage.GetH1OvenHiddenStageData;

    public float WrongOpenResetDelaySec => wrongOpenResetDelaySec;

    public virtual void Init_Project_Func()
    {
    }
}
