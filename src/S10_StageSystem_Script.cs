using Evmeno;
using System.Collections;
using UnityEngine;
using VirtuosoChallenge;

[AddComponentMenu("빨간공/10스테이지 시스템")]
public class S10_StageSystem_Script : StageSystem_Script
{
    public const string Str = "10스테이지 시스템";

    [SerializeField]
    private Prop_Script pinataProp;
    [SerializeField]
    private S10_PinataGauge_Script pinataGaugeClass;
    [SerializeField]
    private ConditionModule_CollisionPower_Script pinataMaxPowerCondition;

    private Stage010PinataGaugeDataGroup pinataGaugeData;

    /// <summary> S10 피냐타 상세 로그에 이미 기록한 충돌 횟수 </summary>
    private int stage010LoggedPinataHitCount = 0;
    /// <summary> S10 피냐타 진행 로그를 이미 보냈는지 여부 </summary>
    private bool stage010PinataStartedLogged = false;
    /// <summary> S10 피냐타 파괴 로그를 이미 보냈는지 여부 </summary>
    private bool stage010PinataDestroyedLogged = false;
    /// <summary> S10 클리어 아이템 생성 로그를 이미 보냈는지 여부 </summary>
    private bool stage010RewardSpawnedLogged = false;
    /// <summary> S10 피냐타 충돌 카운트 계산기 참조 캐시 </summary>
    private ModuleCompoCountScript stage010PinataCountProvider = null;
    /// <summary> S10 보상 아이템 트랜스폼 캐시 </summary>
    private Transform stage010RewardTrf = null;

    public override void Init_Func()
    {
        // The data must reach the gauge before the base init and the gauge's own init run.
        this.pinataGaugeData = Stage010PinataGaugeDataGroup.Instance;
        this.pinataGaugeClass.ApplyData_Func(this.pinataGaugeData);

        base.Init_Func();

        this.pinataGaugeClass.Init_Func();
    }

    public override void Activate_Func()
    {
        //기획 기준 피냐타 최대 파워를 공용 조건에 먼저 반영한 뒤 스테이지 입력과 피드백을 연다.
        this.pinataMaxPowerCondition.OverrideComparePower_Func(this.pinataGaugeData.PinataHitPower);

        base.Activate_Func();
        // The log flags are reset on every activation, so each run logs its start, destruction and
        // reward once.
        this.stage010LoggedPinataHitCount = 0;
        this.stage010PinataStartedLogged = false;
        this.stage010PinataDestroyedLogged = false;
        this.stage010RewardSpawnedLogged = false;
        this.stage010PinataCountProvider = this.pinataProp.GetComponentInChildren<ModuleCompoCountScript>(true);
        // Searches only the direct children for this name; if it is missing the destroyed and
        // reward logs are never written.
        this.stage010RewardTrf = this.transform.Find("S10_RedBall");
        this.pinataGaugeClass.Activate_Func();

        // Unsubscribed again in Deactivate_Func, except on the init call.
        this.pinataProp.Subscribe_CollisionPowerObservation_Func(this.CallDel_OnCollisionPowerObservation_Func);
    }

    public override void Deactivate_Func(bool _isInit = false)
    {
        if (_isInit == false)
        {
            this.pinataProp.Unsubscribe_CollisionPowerObservation_Func(this.CallDel_OnCollisionPowerObservation_Func);
            this.pinataGaugeClass.Deactivate_Func();
        }

        base.Deactivate_Func(_isInit);
    }

    private void CallDel_OnCollisionPowerObservation_Func(PropCollisionPowerObservationData _observationData)
    {
        // The gauge max comes from the condition, which Activate_Func overrides from the data.
        this.pinataGaugeClass.OnCollisionPower_Func(_observationData.collisionPower, pinataMaxPowerCondition.GetComparePowerValue);
        this.TryAppendStage010PinataEventLog_Func(_observationData);
    }

    /// <summary> S10 피냐타 계열 상세 로그 기록 (난이도 구분 없이 공용 기준 적용) </summary>
    private void TryAppendStage010PinataEventLog_Func(PropCollisionPowerObservationData _observationData)
    {
        if (IngameSystem_Manager.Instance == null)
        {
            return;
        }
        // This compares against stage ID 9, so only that stage ID gets these logs.
        if (IngameSystem_Manager.Instance.GetCurrentStageID != 9)
        {
            return;
        }
        if (this.pinataProp == null || this.pinataGaugeData == null || this.pinataMaxPowerCondition == null)
        {
            return;
        }

        float maxPower = this.pinataMaxPowerCondition.GetComparePowerValue;
        // Falls back to the data's hit power when the condition reports no positive value, and
        // gives up if that is not positive either.
        if (maxPower <= 0f)
        {
            maxPower = this.pinataGaugeData.PinataHitPower;
        }
        if (maxPower <= 0f)
        {
            return;
        }

        // Negative power is logged as 0.
        float safeCollisionPower = Mathf.Max(0f, _observationData.collisionPower);

        string targetKey = this.GetStage010PinataTargetKey_Func();
        string hitPowerValue = "Power:" + Mathf.RoundToInt(safeCollisionPower);
        bool isPinataResolved = maxPower <= safeCollisionPower;
        string hitStrengthResult = this.GetStage010HitStrengthResult_Func(safeCollisionPower, maxPower);
        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func("HitStrengthResult", targetKey, hitPowerValue, hitStrengthResult);

        // The progress state is sent only on the first hit of the run.
        if (stage010PinataStartedLogged == false)
        {
            this.stage010PinataStartedLogged = true;
            IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
                "PinataState",
                targetKey,
                "InProgress",
                "Progress");
        }

        // 상세 로그의 충돌 횟수/파괴 이벤트는 장애물 C#이 해당 충돌의 조각 생성을 끝낸 뒤 조회한다.
        if (isPinataResolved == false)
        {
            return;
        }

        // Only a hit at or above max goes on to the resolution checks, one frame later.
        base.StartCoroutine(this.TryAppendStage010PinataResolvedEventLog_Coroutine(targetKey));
    }

    /// <summary> 장애물 충돌 처리 완료 뒤 카운트/파괴/클리어 아이템 상태를 로그에 기록 </summary>
    private IEnumerator TryAppendStage010PinataResolvedEventLog_Coroutine(string _targetKey)
    {
        // 일부 게임오브젝트는 파괴 즉시 null 체크가 깨지므로 한 프레임 뒤 상태를 조회한다.
        yield return null;

        if (IngameSystem_Manager.Instance == null)
        {
            yield break;
        }
        if (IngameSystem_Manager.Instance.GetCurrentStageID != 9)
        {
            yield break;
        }

        // The hit count is logged only when it has grown since the last log, so a repeated count
        // is not sent twice.
        if (this.stage010PinataCountProvider != null)
        {
            int currentHitCount = this.stage010PinataCountProvider.GetCurrentCount_Func();
            if (this.stage010LoggedPinataHitCount < currentHitCount)
            {
                this.stage010LoggedPinataHitCount = currentHitCount;
                IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
                    "PinataHitCount",
                    _targetKey,
                    currentHitCount.ToString(),
                    "Valid");
            }
        }

        // The piñata counts as destroyed only once the reward object is active in the hierarchy.
        if (this.stage010RewardTrf == null || this.stage010RewardTrf.gameObject.activeInHierarchy == false)
        {
            yield break;
        }

        if (this.stage010PinataDestroyedLogged == false)
        {
            this.stage010PinataDestroyedLogged = true;
            IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
                "PinataState",
                _targetKey,
                "Destroyed",
                "Complete");
        }

        if (this.stage010RewardSpawnedLogged == false)
        {
            this.stage010RewardSpawnedLogged = true;
            IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
                "RewardSpawned",
                _targetKey,
                "Spawned",
                "Success");
        }
    }

    /// <summary> S10 타격 강도 로그 결과 (약함/적당함/과함): 공용 기획 기준 - Weak(충돌 &lt; 기준), Over(충돌 ≥ 기준×1.5), Valid(기준 ~ 기준×1.5 미만) </summary>
    private string GetStage010HitStrengthResult_Func(float _collisionPower, float _comparePower)
    {
        // With a compare value of 100: 99 is Weak, 100 to 149 is Valid, and 150 or more is Over.
        if (_collisionPower < _comparePower)
        {
            return "Weak";
        }
        else if (_comparePower * 1.5f <= _collisionPower)
        {
            return "Over";
        }
        else
        {
            return "Valid";
        }
    }

    /// <summary> S10 피냐타 상세 로그 타겟 이름 (콘솔 스테이지 상세 이벤트 로그용) </summary>
    private string GetStage010PinataTargetKey_Func()
    {
        if (this.pinataProp == null)
        {
            return "Pinata";
        }
        if (this.pinataProp.GetPropKey.IsNullOrWhiteSpace_Func() == false)
        {
            return this.pinataProp.GetPropKey;
        }
        if (this.pinataProp.GetPropName.IsNullOrWhiteSpace_Func())
        {
            return "Pinata";
        }
        return this.pinataProp.GetPropName;
    }
}
