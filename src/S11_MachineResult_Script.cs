/*
 * Turns the horizontal positions of three gauge handles into a shape, color and pattern choice,
 * and spawns the matching prop at a spawn point. Each gauge maps its handle's local x to a range
 * 0–4, and those three ids index the visual data arrays. A special gauge combination creates a
 * memory gem instead of a ball. Otherwise a ball prop is created, up to a per-run cap. Init_Func
 * and Activate_Func reset the shared run state (created-ball count, gem flag, last range ids, last
 * input string), which OnAction_Func then reads and updates on every press.
 */
using System;
using System.Collections;
using Evmeno.CatchInterface;
using Evmeno;
using DynamicData = Evmeno.DynamicData;
using UnityEngine;

/// <summary>
/// S11 조합 결과 프랍
/// - 3개의 게이지 범위값을 읽어 최종 오브젝트를 생성합니다.
/// </summary>
public class S11_MachineResult_Script : MonoBehaviour, IModuleComponent, ICatch_C
{
	/// <summary>
	/// Maps one gauge handle's horizontal position to one of five range ids.
	/// </summary>
	[Serializable]
	public class GaugeRange
	{
		/// <summary>
		/// Without a target, the gauge always reports range 0.
		/// </summary>
		[SerializeField] private Transform targetTrf = null; // 범위를 읽을 마스크/핸들 Transform
		/// <summary>
		/// Four ascending boundaries split the x axis into five ranges, 0 to 4, so the array needs
		/// at least four entries.
		/// </summary>
		[SerializeField] private float[] rangeValueArr = { -2, -1, 0, 1 }; // 5개 구간의 경계값

		public void Init_Func()
		{
		}

		/// <summary>
		/// The boundaries are checked in order and the first one the x value is below wins. With
		/// the defaults, x = -0.5 is not below -2 or -1 but is below 0, so it returns 2. Any x of 1
		/// or more returns 4.
		/// </summary>
		public int GetRangeId_Func()
		{
			if (targetTrf == null)
				return 0;

			float xPos = targetTrf.localPosition.x;

			if (xPos < rangeValueArr[0]) return 0;
			if (xPos < rangeValueArr[1]) return 1;
			if (xPos < rangeValueArr[2]) return 2;
			if (xPos < rangeValueArr[3]) return 3;

			return 4;
		}
	}

    /// <summary>
    /// Its range id chooses the entry in gameObjectArr, the result shape.
    /// </summary>
    [SerializeField] private GaugeRange firstGaugeRange = new GaugeRange();
    /// <summary>
    /// Its range id chooses the entry in colorTypeArr.
    /// </summary>
    [SerializeField] private GaugeRange secondGaugeRange = new GaugeRange();
    /// <summary>
    /// Its range id chooses the entry in spriteArr and is also sent to the created prop as its
    /// Pattern value.
    /// </summary>
    [SerializeField] private GaugeRange thirdGaugeRange = new GaugeRange();

    /// <summary>
    /// Every entry is reset and stopped each time a ball or memory gem is produced.
    /// </summary>
    [SerializeField] private UnityEngine.Animation[] elemAniArr = null;   // S11MC 보유 Animation 전체 컴포넌트 Reset
                     /// <summary>
                     /// A value of -1 never equals a real range id of 0–4, so the first press after
                     /// a reset always logs a step change for all three gauges.
                     /// </summary>
                     private int latestObjectRangeId = -1;
                     private int latestColorRangeId = -1;
                     private int latestPatternRangeId = -1;
                     /// <summary>
                     /// Holds the last input string that produced output. A new output with the
                     /// same string is logged as Repeated instead of Generated.
                     /// </summary>
                     private string latestGeneratedInputValue = string.Empty;

    [Header("Stage 11 비주얼 데이터")]
    [SerializeField] private GameObject[] gameObjectArr = new GameObject[5]; // 오브젝트 모양
        [SerializeField] private PropColorType[] colorTypeArr = new PropColorType[5]; // 오브젝트 색상
    [SerializeField] private Sprite[] spriteArr = new Sprite[5];       // 무늬 스프라이트
    [SerializeField] private UnityEngine.Animation resultSmokeAni = null; // 결과물 방출 연기 효과
    [SerializeField] private Transform spawnPointTrf = null;           // 생성될 결과물 방출 지점
    /// <summary>
    /// Reapplied every frame while the smoke clip plays.
    /// </summary>
    [SerializeField] private int resultSmokeSortingOrder = 310; // 결과 연기 Animation 재생 중 최우선 Sorting Order
    /// <summary>
    /// Values of zero or below behave as 1 because of the Mathf.Max clamp below.
    /// </summary>
    [SerializeField] private int maxCreatedBallCount = 30; // Repeat 당 Ball Prop 최대 생성 갯수
    [SerializeField] private MemoryGem_Script memoryGemTemplate = null; // Ball_Memory 조합 시 생성할 메모리 젬 템플릿
    [SerializeField] private Transform memoryGemSpawnPointTrf = null; // 메모리 젬 생성 지점
    [SerializeField] private string memoryGemSourcePropName = "Ball_Memory"; // 메모리 젬 생성 기준 Ball Prop 이름
    /// <summary>
    /// Compared against the third gauge's range id.
    /// </summary>
    [SerializeField] private int memoryGemPatternRangeId; // 메모리 젬 생성 기준 Mandala pattern range
    [SerializeField] private PropColorType memoryGemColorType = PropColorType.black; // 메모리 젬 생성 기준 Black_ball_white 색상값
    /// <summary>
    /// Counts ball props created since the last Init_Func or Activate_Func. Other prop types do not
    /// count.
    /// </summary>
    private int createdBallCount = 0;
    /// <summary>
    /// Limits memory gem creation to one between resets.
    /// </summary>
    private bool isMemoryGemCreatedThisRun = false;

    GameObject ICatch_C.GetObj => gameObject;
    public string GetCatchName => GetComponentType.ToString();
    public PropComponentType GetComponentType => PropComponentType.S11_MachineResult;

    public void Init_Func(Prop_Script _propClass)
    {

        firstGaugeRange.Init_Func();
        secondGaugeRange.Init_Func();
        thirdGaugeRange.Init_Func();

        createdBallCount = 0;
        isMemoryGemCreatedThisRun = false;
        latestObjectRangeId = -1;
        latestColorRangeId = -1;
        latestPatternRangeId = -1;
        latestGeneratedInputValue = string.Empty;
    }

    public void Activate_Func()
    {
        createdBallCount = 0;
        isMemoryGemCreatedThisRun = false;
        latestObjectRangeId = -1;
        latestColorRangeId = -1;
        latestPatternRangeId = -1;
        latestGeneratedInputValue = string.Empty;
    }

    public void OnAction_Func(EventDriven.ActionType _actionType, DynamicData.DynamicData _dyData = null)
    {

        // All three gauges are read before anything is logged, so the step-change and combination
        // logs describe the same snapshot.
        int rangeId1 = firstGaugeRange.GetRangeId_Func();
        int rangeId2 = secondGaugeRange.GetRangeId_Func();
        int rangeId3 = thirdGaugeRange.GetRangeId_Func();
        string combinationInputValue = GetInputValue_Func(rangeId1, rangeId2, rangeId3);
        // Passed by ref so the stored last id updates only when a change is logged.
        OnStage011MachineStepChanged_Func("Shape", rangeId1, ref latestObjectRangeId);
        OnStage011MachineStepChanged_Func("Color", rangeId2, ref latestColorRangeId);
        OnStage011MachineStepChanged_Func("Pattern", rangeId3, ref latestPatternRangeId);
        OnStage011DetailEventLog_Func("CombinationInputState", "Machine", combinationInputValue, "Confirmed");

        // 임시 오브젝트
        GameObject resultObj = gameObjectArr[rangeId1];
        PropColorType colorType = colorTypeArr[rangeId2];
        Sprite spr = spriteArr[rangeId3];

        // The memory gem check runs first. When it returns true, nothing else happens for this
        // press, including on its setup errors.
        if (TryCreateMemoryGem_Func(resultObj, rangeId1, colorType, rangeId3, combinationInputValue))
            return;


        if (resultObj && spawnPointTrf != null)
        {
            var ballProp = resultObj.GetComponent<S11_BallProp_Script>();
            // Repeat Loop 중 유한 루프 또는 oscillation이 Ball Prop을 과도하게 생성하지 않도록 제한합니다.
            int creationLimit = Mathf.Max(1, maxCreatedBallCount);
            // The cap applies only when the chosen shape carries S11_BallProp_Script. With the
            // default of 30, the 31st ball request in a run logs LimitReached and spawns nothing.
            if (ballProp != null && createdBallCount >= creationLimit)
            {
                // 제한 도달 시에는 결과 갱신, 생성 Animation, Event 발행을 모두 생략합니다.
                OnStage011DetailEventLog_Func("CombinationResult", "Machine", combinationInputValue, "LimitReached");
                return;
            }

            //생성
            Prop_Script createPropScript = IngameSystem_Manager.Instance.OnCreateProp_Func(resultObj, spawnPointTrf.position, colorType);

            // 생성된 Clone에만 Pattern Range를 Prop별 Local DynamicData로 전달합니다.
            DynamicData.DynamicData patternDyData = DynamicData.DynamicData.Get("Pattern");
            // The pattern range travels as text, for example range 3 becomes "3".
            patternDyData.SetValue_Func(rangeId3.ToString());
            createPropScript.OnSendDyData_Func(patternDyData);

            // Only ball props count toward the cap and trigger the animation reset and smoke. Any
            // other created prop is logged as Invalid.
            if (createPropScript is S11_BallProp_Script)
            {
                createdBallCount++;
                OnStage011DetailEventLog_Func(
                    "CombinationResult",
                    "Machine",
                    combinationInputValue,
                    latestGeneratedInputValue == combinationInputValue ? "Repeated" : "Generated");
                // Stored after the Repeated/Generated comparison so the comparison sees the
                // previous output.
                latestGeneratedInputValue = combinationInputValue;
                OnStage011DetailEventLog_Func(
                    "OutputGenerated",
                    GetStage011TargetKey_Func(createPropScript, resultObj),
                    combinationInputValue,
                    "Created");

                //결과 갱신 Animation Reset
                foreach (var ani in elemAniArr)
                {
                    ani.Reset_Func();
                    ani.Stop();
                }
                // Smoke plays after the element animations are stopped.
                PlayResultSmoke_Func();
            }
            else
            {
                OnStage011DetailEventLog_Func("CombinationResult", "Machine", combinationInputValue, "Invalid");
            }
        }
        else
        {
            // Reached when the chosen shape slot is empty or no spawn point is assigned.
            OnStage011DetailEventLog_Func("CombinationResult", "Machine", combinationInputValue, "SetupError");
        }
    }

    /// <summary>
    /// Memory Ball의 기준 Pattern + 기준 색상 조합일 때 Memory Ball을 생성하지 않고 MemoryGem_Prop을 생성합니다.
    /// </summary>
    private bool TryCreateMemoryGem_Func(GameObject _resultGameObject, int _objectRangeId, PropColorType _colorType, int _patternRangeId, string _inputValue)
    {
        // The ball is matched by its GameObject name, not by a component, so renaming the ball
        // asset or the serialized name changes the match.
        bool isMemorySourcePattern = _resultGameObject != null
            && !string.IsNullOrEmpty(memoryGemSourcePropName)
            && _resultGameObject.name == memoryGemSourcePropName;

        // All three conditions must hold: the memory ball shape, the configured color and the
        // configured pattern range.
        if (_colorType != memoryGemColorType || _patternRangeId != memoryGemPatternRangeId || !isMemorySourcePattern)
            return false;

        if (isMemoryGemCreatedThisRun)
        {
            // The input is recorded before returning false. The ball that OnAction_Func then
            // creates for this same input is therefore logged as Repeated.
            latestGeneratedInputValue = _inputValue;
            return false;
        }

        // The memory ownership check is skipped unless both managers exist.
        if (IngameSystem_Manager.Instance != null && UserSystem_Manager.Instance != null)
        {
            int currentStageId = IngameSystem_Manager.Instance.GetCurrentStageID;
            if (UserSystem_Manager.Instance.stage.IsMemoryHave_Func(currentStageId))
            {
                latestGeneratedInputValue = _inputValue;
                return false;
            }
        }

        if (memoryGemTemplate == null)
        {
            OnStage011DetailEventLog_Func("CombinationResult", "Machine", _inputValue, "SetupError");
            return true;
        }

        // Falls back to the ordinary result spawn point when no gem spawn point is set.
        Transform memoryGemSpawnTrf = memoryGemSpawnPointTrf != null ? memoryGemSpawnPointTrf : spawnPointTrf;
        if (memoryGemSpawnTrf == null)
        {
            OnStage011DetailEventLog_Func("CombinationResult", "Machine", _inputValue, "SetupError");
            return true;
        }

        Prop_Script createdPropScript = IngameSystem_Manager.Instance.OnCreateProp_Func(memoryGemTemplate.gameObject, memoryGemSpawnTrf.position);
        // Also true when creation returns null. The gem flag stays unset, so a later press can try
        // again.
        if (createdPropScript is not MemoryGem_Script)
        {
            OnStage011DetailEventLog_Func("CombinationResult", "Machine", _inputValue, "Invalid");
            return true;
        }

        // Set only after a gem really exists, so setup failures do not use up the one gem allowed
        // per run.
        isMemoryGemCreatedThisRun = true;
        OnStage011DetailEventLog_Func(
            "CombinationResult",
            "Machine",
            _inputValue,
            latestGeneratedInputValue == _inputValue ? "Repeated" : "Generated");
        latestGeneratedInputValue = _inputValue;
        OnStage011DetailEventLog_Func(
            "OutputGenerated",
            GetStage011TargetKey_Func(createdPropScript, memoryGemTemplate.gameObject),
            _inputValue,
            "Created");

        foreach (var ani in elemAniArr)
        {
            ani.Reset_Func();
            ani.Stop();
        }

        PlayResultSmoke_Func();
        return true;
    }

    /// <summary>
    /// For example, ranges 1, 4 and 0 give "Shape:1;Color:4;Pattern:0".
    /// </summary>
    private static string GetInputValue_Func(int _objectRangeId, int _colorRangeId, int _patternRangeId)
    {
        return string.Format("Shape:{0};Color:{1};Pattern:{2}",
            _objectRangeId,
            _colorRangeId,
            _patternRangeId);
    }

    /// <summary>
    /// Logs only when the range differs from the stored one. For example, pressing twice without
    /// moving the second gauge logs Color only once.
    /// </summary>
    private void OnStage011MachineStepChanged_Func(string _targetKey, int _rangeId, ref int _latestRangeId)
    {
        if (_latestRangeId == _rangeId)
            return;

        _latestRangeId = _rangeId;
        OnStage011DetailEventLog_Func(
            "MachineStepChanged",
            _targetKey,
            string.Format("Range:{0}", _rangeId),
            "Changed");
    }

    /// <summary>
    /// The key is chosen in this order: the prop key, then the prop name, then the fallback
    /// object's name, then the literal "Output".
    /// </summary>
    private string GetStage011TargetKey_Func(Prop_Script _propClass, GameObject _fallbackObj)
    {
        if (_propClass != null && !string.IsNullOrEmpty(_propClass.GetPropKey))
            return _propClass.GetPropKey;

        if (_propClass != null && !string.IsNullOrEmpty(_propClass.GetPropName))
            return _propClass.GetPropName;

        return _fallbackObj != null ? _fallbackObj.name : "Output";
    }

    private void OnStage011DetailEventLog_Func(string _detailKey, string _targetKey, string _value, string _result)
    {
        // Detail events are forwarded only while the current stage id equals 10.
        if (IngameSystem_Manager.Instance.GetCurrentStageID != 10)
            return;

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(_detailKey, _targetKey, _value, _result);
    }

    /// <summary>
    /// 결과물 방출 연기 Animation을 재생합니다.
    /// </summary>
    private void PlayResultSmoke_Func()
    {
        if (resultSmokeAni == null)
            return;

        // Stopping and resetting first makes a new press restart the smoke from the beginning even
        // if it is already playing.
        resultSmokeAni.Stop();
        resultSmokeAni.Reset_Func();
        resultSmokeAni.Play();
        StartCoroutine(Co_KeepResultSmokeSortingOrder_Func());
    }

    /// <summary>
    /// Animation 재생 중 일반 Sorting Order 스킨 변경이 연기를 가리지 않도록 최우선 순서를 유지합니다.
    /// </summary>
    private IEnumerator Co_KeepResultSmokeSortingOrder_Func()
    {
        // Uses the clip length when a clip exists, otherwise one second.
        float duration = resultSmokeAni.clip != null ? resultSmokeAni.clip.length : 1f;
        float elapsed = 0f;

        // The comparison is <=, so the order is applied at least once even when the duration is
        // zero.
        while (elapsed <= duration)
        {
            SetResultSmokeSortingOrder_Func();
            elapsed += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// 결과물 방출 연기의 모든 Sprite를 최우선 Sorting Order로 설정합니다.
    /// </summary>
    private void SetResultSmokeSortingOrder_Func()
    {
        // Inactive children are included, so renderers that the animation enables later also get
        // the order.
        foreach (var spriteRenderer in resultSmokeAni.GetComponentsInChildren<SpriteRenderer>(true))
        {
            if (spriteRenderer != null)
                spriteRenderer.sortingOrder = resultSmokeSortingOrder;
        }
    }

    public void Deactivate_Func(bool _isInit = false)
    {
    }
}
