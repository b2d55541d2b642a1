/*
 * Runs the stage select screen, from opening through unlock animations to closing. Activation
 * records where the screen was opened from, halts the back key, blocks canvas raycasts and input,
 * builds one element per stage from the stage database and smoothly scrolls to a focus stage. Once
 * activation completes, it registers the back key, lifts the halt and plays pending unlock
 * animations one stage at a time; raycasts come back when none remain or the screen starts
 * closing. Leaving goes through OnEnterStage_Func or HandleExit_Func, which both call
 * BeginClosing_Func, and DeactivateDone_Func then undoes the subscriptions and drops the elements.
 * openSource decides what each exit path tears down and is written into every event log.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Evmeno;
using Evmeno.BackKeySystem;
using Evmeno.InputSystem;
using Evmeno.UI;
using VirtuosoChallenge;

public class UI_StageSelect_Manager : UI_Script, UI_MainCanvas_Manager.ICanvasRaycastController, BackKey_Manager.IBackKey, BackKey_Manager.IHalt, InputSystem_Manager.IInputBlock
{
	/// <summary>
	/// 백키 시스템에 등록할 키 값.
	/// </summary>
	private const string BackKey_StageSelectToTitle = "StageSelect_Title";
	private readonly EventLogKey stageSelectActionEventLogKey = new EventLogKey("EventLog_UI_StageSelect_Action");

	/// <summary>
	/// 스테이지 선택 UI의 열린 경로.
	/// </summary>
	private enum OpenSource
	{
		/// <summary>
		/// None means no source was set, and Activate_Func then treats the screen as opened from
		/// Ingame.
		/// </summary>
		None = 0,
		Title,
		Ingame,
		Hidden
	}

	/// <summary>
	/// Assigned only in Init_Func on layer 0.
	/// </summary>
	public static UI_StageSelect_Manager Instance { get; private set; } = null;
	public string GetCallerKey { get { return "StageSelect_Unlock"; } }

	[SerializeField] private Transform stageGroupElemGroupTrf;
	[SerializeField] private UI_StageGroupElem_Script baseStageGroupElemClass;
	[SerializeField, Min(0f)] private float smoothScrollDuration = 0.35f; // 스크롤링 시간

	[SerializeField] private ScrollRect stageScrollRect;          // 가로 스크롤 영역
	[SerializeField] private RectTransform contentRtrf;           // Content 객체
	[SerializeField] private HorizontalLayoutGroup contentHLayout; // 중앙 정렬 계산용 HLG

	/// <summary>
	/// Created on layer 0 init, filled in Activate_Func and cleared in DeactivateDone_Func. A
	/// stage's list index doubles as its layout slot in FocusToStageId_Func.
	/// </summary>
	private List<UI_StageGroupElem_Script> stageGroupElemClassList = null;
	private OpenSource openSource = OpenSource.None;
	/// <summary>
	/// Records whether this class turned raycasts off, so StopRaycastBlock_Func only turns them
	/// back on once.
	/// </summary>
	private bool isRayBlocked = false;
	/// <summary>
	/// Set by BeginClosing_Func and DeactivateDone_Func and reset on activation. The unlock
	/// sequence, the scroll coroutine and the buttons all check it to stop early.
	/// </summary>
	private bool isClosing = false;

	/// <summary>
	/// Holds the running smooth scroll so a new scroll can stop the previous one first.
	/// </summary>
	private Coroutine scrollCoroutine = null;


	#region Default

	public override void Init_Func(int _layer)
	{
		// The instance and list must exist before base init runs on layer 0.
		if (_layer == 0)
		{
			Instance = this;
			stageGroupElemClassList = new List<UI_StageGroupElem_Script>();
		}
		base.Init_Func(_layer);
	}

	// ---------------------------------------------------------------------

	public void Activate_FromTitle_Func()
	{
		openSource = OpenSource.Title;
		Activate_Func();
	}
	public void Activate_FromIngame_Func()
	{
		openSource = OpenSource.Ingame;
		Activate_Func();
	}
	public void Activate_FromHiddenClear_Func()
	{
		openSource = OpenSource.Hidden;
		Activate_Func();
	}
	public override void Activate_Func()
	{
		// Calls made while the screen is opening or already open return here.
		if (IsActivating || IsActivate) return;

		isClosing = false;
		if (openSource == OpenSource.None)
			openSource = OpenSource.Ingame;

		// Passing stage -1 makes the log look up the stage through
		// GetCurrentStageIDForEventLog_Func.
		OnStageSelectActionEventLog_Func("Open", -1, false, string.Empty);

		// 열리는 동안 백키 정지
		if (!BackKey_Manager.Instance.IsHalted_Func(this))
			BackKey_Manager.Instance.Subscribe_Halt_Func(this);

		// ✅ 상호작용 차단
		StartRaycastBlock_Func();

		base.Activate_Func();

		var _stageDataArr = DataBase_Manager.Instance.GetStage.GetDataArr;
		int _stageCnt = _stageDataArr.Length;

		// State: Locked -> Unlocked(Animation 필요) -> Active/Cleared
		for (int i = 0; i < _stageCnt; i++)
		{
			StageData _stageData = _stageDataArr[i];

			// Each element gets its array index i, which FocusToStageId_Func treats as its
			// horizontal position.
			UI_StageGroupElem_Script _stageElem = Instantiate(baseStageGroupElemClass, stageGroupElemGroupTrf);
			_stageElem.Init_Func();
			_stageElem.Activate_Func(i, _stageData);

			stageGroupElemClassList.Add(_stageElem);
		}

		// 이번 스테이지 노출 (잠겨있어도 중앙 정렬)
		int _focusStageID = -1;
		// While a stage is loaded, that stage is focused. Otherwise the saved stage ID is clamped
		// into the list, so with 5 elements a saved ID of 7 becomes 4.
		if (IngameSystem_Manager.Instance.GetCurrentStageClass != null)
		{
			_focusStageID = IngameSystem_Manager.Instance.GetCurrentStageID;
		}
		else
		{
			// 스테이지 범위 내로 보정
			int _maxID = Mathf.Max(0, stageGroupElemClassList.Count - 1);
			_focusStageID = Mathf.Clamp(UserSystem_Manager.Instance.stage.GetCurrentStageID, 0, _maxID);
		}
		FocusToStageId_Func(_focusStageID, _smooth: true, _duration: this.smoothScrollDuration);

		SoundSystem_Manager.Instance.OnBgmVolumeControl_Func(true);

		// Released again in DeactivateDone_Func.
		InputSystem_Manager.Instance.Subscribe_Block_Func(this);
	}

	protected override void ActivateDone_Func()
	{
		base.ActivateDone_Func();

		// Title opens close the title screen only once this screen is fully shown; Hidden opens
		// clear the current stage at this point.
		if (this.openSource == OpenSource.Title)
		{
			TitleSystem_Manager.Instance.Deactivate_Func(false);
		}
		else if (this.openSource == OpenSource.Hidden)
		{
			IngameSystem_Manager.Instance.ClearCurrentStage_Func();
		}

		// The check keeps the key from being registered twice.
		if (!BackKey_Manager.Instance.IsSubscribedKey_Func(BackKey_StageSelectToTitle))
		{
			BackKey_Manager.Instance.Subscribe_Back_Func(this, BackKey_StageSelectToTitle);
		}

		// Lifting the halt here means the back key only works after the open transition has
		// finished.
		if (BackKey_Manager.Instance.IsHalted_Func(this))
		{
			BackKey_Manager.Instance.Unsubscribe_Halt_Func(this);
		}

		// The raycast block set in Activate_Func is released only along this sequence's exit
		// paths.
		PlayUnlockSequence_Func();
	}

	// ---------------------------------------------------------------------

	private void PlayUnlockSequence_Func()
	{
		// UI 닫히는 중이면 시퀀스 중단 및 Raycast 차단 해제
		if (IsDeactivating || !IsActivate || isClosing)
		{
			StopRaycastBlock_Func();
			return;
		}

		// 아직 연출이 필요한 스테이지가 있는지 확인
		if (!UserSystem_Manager.Instance.stage.TryGetFirstNotWatchedUnlockStageId_Func(out int _targetStageID))
		{
			StopRaycastBlock_Func();
			return;
		}

		// 해당 ID를 가진 UI 요소 찾기
		var _targetElem = stageGroupElemClassList.Find(x => x.GetStageID == _targetStageID);
		// If no element matches, the stage is still marked watched before recursing. The next
		// lookup then moves past it, so the recursion ends.
		if (_targetElem == null)
		{
			// 안전장치: 혹시 UI 요소를 못 찾으면 데이터만 갱신하고 넘어감
			UserSystem_Manager.Instance.stage.SetUnlockAnimationWatched_Func(_targetStageID);
			PlayUnlockSequence_Func();
			return;
		}

		// 스크롤 멈춤
		if (stageScrollRect != null)
		{
			// Clearing inertia keeps leftover velocity from pulling against the smooth scroll.
			stageScrollRect.StopMovement();
			stageScrollRect.velocity = Vector2.zero;
		}

		// UI 포커싱 이동
		FocusToStageId_Func(_targetStageID, _smooth: true, _duration: this.smoothScrollDuration);

		// UI 요소의 연출 재생
		_targetElem.PlayUnlockAnimation_Func(() =>
		{
			// 연출 중 화면이 닫혔다면 데이터 갱신을 막음 (재진입 시 다시 연출 수행)
			if (IsDeactivating || !IsActivate || isClosing)
			{
				StopRaycastBlock_Func();
				return;
			}

			// 연출 완료 후 데이터 갱신 (Clear로 상태 변경)
			UserSystem_Manager.Instance.stage.SetUnlockAnimationWatched_Func(_targetStageID);
			// The element refreshes only after its watched flag is saved, so it reads the new
			// state, and the recursion then handles the next unwatched stage.
			_targetElem.RefreshState_Func();

			PlayUnlockSequence_Func();
		});
	}

	// =========================
	// 중앙 정렬
	// =========================
	private void FocusToStageId_Func(int _stageID, bool _smooth = false, float _duration = 0.3f)
	{
		if (stageScrollRect == null) return;

		// A null list counts as zero elements.
		var _elemCnt = stageGroupElemClassList?.Count ?? 0;
		// 아이템 1개거나 없는 경우는 항상 단일 뷰 (스크롤 불필요)
		if (_elemCnt <= 1) return;

		// Falls back to the scroll rect's own RectTransform when no viewport is assigned.
		var _viewport = stageScrollRect.viewport != null ? stageScrollRect.viewport : stageScrollRect.GetComponent<RectTransform>();
		// Without a layout group the method does nothing.
		if (contentHLayout != null)
		{
			float _viewW = _viewport.rect.width;
			float _contentW = contentRtrf.rect.width;

			// (1) 컨텐츠 전체가 뷰포트보다 작으면 스냅/스크롤 불필요
			if (_contentW <= _viewW)
			{
				Evmeno_Library.SetScrollValue_Func(this.stageScrollRect, 0f, Evmeno_Library.ScrollRectDir.Horizontal);
				return;
			}

			float _spacing = contentHLayout.spacing;
			int _padLeft = contentHLayout.padding.left;
			float _elemW = 0f;
			if (stageGroupElemClassList.Count > 0)
			{
				RectTransform _firstRtrf = stageGroupElemClassList[0].transform as RectTransform;
				_elemW = _firstRtrf.rect.width;
			}
			// This is the element's centre in content space. With left padding 20, element width
			// 400 and spacing 40, stage 2 gives 20 + 2*440 + 200 = 1100.
			float _targetX = _padLeft + (_stageID * (_elemW + _spacing)) + (_elemW * 0.5f);

			// (2) 뷰포트 중앙에 맞추기 위해 보정
			float _halfViewportW = _viewW * 0.5f;
			// A viewport 1000 wide turns 1100 into 600. With content 2000 wide, 600 / 1000 gives
			// 0.6. Stage 0 gives 220 - 500 = -280, which clamps to 0.
			float _finalX = _targetX - _halfViewportW;

			// 클램프 (맨 좌측/우측에서 오버스크롤 하지 않도록 보정)
			float _maxScrollableX = _contentW - _viewW;
			// Max(1, ...) keeps the divisor at least 1.
			float _normalizedX = Mathf.Clamp01(_finalX / Mathf.Max(1f, _maxScrollableX));

			if (_smooth)
			{
				SmoothScrollHorizontalTo_Func(_normalizedX, _duration);
				return;
			}

			Evmeno_Library.SetScrollValue_Func(this.stageScrollRect, _normalizedX, Evmeno_Library.ScrollRectDir.Horizontal);
			return;
		}
	}

	private void SmoothScrollHorizontalTo_Func(float _targetNormalized, float _duration)
	{
		if (stageScrollRect == null) return;

		if (scrollCoroutine != null)
		{
			StopCoroutine(scrollCoroutine);
			scrollCoroutine = null;
		}
		// The minimum duration keeps the coroutine's division nonzero, so a zero duration finishes
		// in one frame.
		scrollCoroutine = StartCoroutine(SmoothScrollRoutine_Func(_targetNormalized, Mathf.Max(0.0001f, _duration)));
	}

	private IEnumerator SmoothScrollRoutine_Func(float _targetNormalized, float _duration)
	{
		// The start is sampled once, so every frame interpolates between fixed ends.
		float _start = stageScrollRect.horizontalNormalizedPosition;
		float _time = 0f;
		stageScrollRect.StopMovement();
		stageScrollRect.velocity = Vector2.zero;

		while (_time < _duration)
		{
			// Stops mid-scroll as soon as closing begins.
			if (stageScrollRect == null || isClosing) yield break;

			_time += Time.deltaTime;
			float _t = Mathf.Clamp01(_time / _duration);
			// SmoothStep eases in and out between the start and the target.
			float _value = Mathf.SmoothStep(_start, _targetNormalized, _t);
			Evmeno_Library.SetScrollValue_Func(this.stageScrollRect, _value, Evmeno_Library.ScrollRectDir.Horizontal);
			yield return null;
		}

		// Sets the exact target again after the loop.
		Evmeno_Library.SetScrollValue_Func(this.stageScrollRect, _targetNormalized, Evmeno_Library.ScrollRectDir.Horizontal);
		scrollCoroutine = null;
	}

	// =========================
	// Raycast 차단/해제
	// =========================
	private void StartRaycastBlock_Func()
	{
		// Passes this as the controller when turning canvas raycasts off.
		UI_MainCanvas_Manager.Instance?.OffRaycast_Func(this);
		isRayBlocked = true;
	}

	private void StopRaycastBlock_Func()
	{
		if (!isRayBlocked) return;
		UI_MainCanvas_Manager.Instance?.OnRaycast_Func(this);
		isRayBlocked = false;
	}

	// ---------------------------------------------------------------------

	public void OnEnterStage_Func(int _stageID, bool _isHidden = false)
	{
		// UI를 닫는 동시에 해당 스테이지에 입장
		BeginClosing_Func();
		// Closing begins before the checks below, so any unlock callback still running sees
		// isClosing and stops.
		Deactivate_Func();

		// 이미 현재 스테이지를 진행 중이면 입장 중단.
		bool _isCurrentStage = IngameSystem_Manager.Instance.GetCurrentStageClass != null &&
			IngameSystem_Manager.Instance.GetCurrentStageID == _stageID &&
			IngameSystem_Manager.Instance.GetCurrentStageClass.IsHidden == _isHidden;
		// Picking the stage already being played, with the same hidden flag, only closes the
		// screen and restores BGM volume. Nothing is loaded.
		if (_isCurrentStage)
		{
			string _actionType = _isHidden ? "HiddenStageClick" : "MainStageClick";
			OnStageSelectActionEventLog_Func(_actionType, _stageID, _isHidden, "AlreadyCurrent");
			SoundSystem_Manager.Instance.OnBgmVolumeControl_Func(false);
			openSource = OpenSource.None;
			return;
		}

		if (this.openSource == OpenSource.Ingame)
		{
			// Only Ingame opens turn off the ingame buttons.
			UI_Ingame_Manager.Instance.OnBtnOff_Func(true);
		}

		{
			string _actionType = _isHidden ? "HiddenStageClick" : "MainStageClick";
			OnStageSelectActionEventLog_Func(_actionType, _stageID, _isHidden, "Enter");
		}

		// 목적지 스테이지 ID 저장 후 로드
		StageJump_Loading_Script.SetTargetStageId_Func(_stageID, _isHidden);
		IngameSystem_Manager.Instance?.SetNextStageEntrySource_Func(this.openSource == OpenSource.Hidden ? "HiddenClear" : "StageSelect");
		LoadingSystem_Manager.Instance.OnLoading_Func(LoadingSystem_Manager.TransitionSituation.StageJump, () => { });
		openSource = OpenSource.None;
	}

	private void HandleExit_Func()
	{
		// Undoes the BGM volume call made with true in Activate_Func.
		SoundSystem_Manager.Instance.OnBgmVolumeControl_Func(false);
		BeginClosing_Func();
		Deactivate_Func();

		// 스테이지 선택 UI가 메인 화면이던 경우
		if (this.openSource == OpenSource.Title || this.openSource == OpenSource.Hidden)
		{
			IngameSystem_Manager.Instance?.Deactivate_Func(false);
			TitleSystem_Manager.Instance.Activate_Func(null, true);
		}
		openSource = OpenSource.None;
	}

	/// <summary>
	/// 닫기 시작 처리. 인터랙션 차단 및 스크롤 정지.
	/// </summary>
	private void BeginClosing_Func()
	{
		// Repeat calls do nothing, so the raycast block and scroll stop happen once per close.
		if (isClosing) return;

		isClosing = true;

		// 닫히는 동안 인터랙션 차단
		if (!isRayBlocked) StartRaycastBlock_Func();

		// 스크롤 멈춤
		if (stageScrollRect != null)
		{
			stageScrollRect.StopMovement();
			stageScrollRect.velocity = Vector2.zero;
		}
	}

	// =========================
	// UI_StageGroupElem_Script에서 직접 호출함
	// =========================
	public void BeginClosing_ForElement_Func()
	{
		BeginClosing_Func();
	}

	// ---------------------------------------------------------------------

	public override void DeactivateDone_Func(bool _isInit = false)
	{
		// With _isInit true the elements and subscriptions are left alone, but the list is still
		// cleared.
		if (!_isInit)
		{
			isClosing = true;
			foreach (var _batch in stageGroupElemClassList)
			{
				_batch.Deactivate_Func(false);
			}

			StopRaycastBlock_Func();
			BackKey_Manager.Instance.Unsubscribe_Back_Func(this, BackKey_StageSelectToTitle);

			if (BackKey_Manager.Instance.IsHalted_Func(this))
				BackKey_Manager.Instance.Unsubscribe_Halt_Func(this);

			InputSystem_Manager.Instance.Unsubscribe_Block_Func(this);
		}

		// Clearing lets the next Activate_Func build fresh elements.
		stageGroupElemClassList.Clear();

		base.DeactivateDone_Func(_isInit);
	}

	#endregion
	// ---------------------------------------------------------------------


	#region Btn_CallBack

	public void CallBtn_Option_Func()
	{
		// Button presses are ignored while the screen is closing or not fully open.
		if (isClosing) return;
		if (IsDeactivating || !IsActivate) return;

		OnStageSelectActionEventLog_Func("Option", -1, false, string.Empty);
		UI_Option_Manager.Instance.Activate_Func();
	}

	public void CallBtn_Close_Func()
	{
		if (isClosing) return;
		if (IsDeactivating || !IsActivate) return;

		OnStageSelectActionEventLog_Func("Close", -1, false, string.Empty);

		// 화면 종료 후 처리
		HandleExit_Func();
	}

	// ---------------------------------------------------------------------


	public void CallBtn_BackToTitle_Func()
	{
		// Unlike the two buttons above, this one checks no state before logging and exiting.
		OnStageSelectActionEventLog_Func("BackToTitle", -1, false, string.Empty);

		HandleExit_Func();
	}

	#endregion
	// ---------------------------------------------------------------------


	#region BackKey_Manager.IBackKey

	// 이건 필요 없다. 따라서 구현부 비어둠
	void BackKey_Manager.IBackKey.ActivateByBackSystem_Func()
	{ }

	/// <summary>
	/// 백키 시스템에서 실행하는 함수들
	/// </summary>
	void BackKey_Manager.IBackKey.OnBackByBackSystem_Func(string _key)
	{
		// Only this class's own key triggers the exit.
		if (_key == BackKey_StageSelectToTitle)
		{
			OnStageSelectActionEventLog_Func("Close", -1, false, string.Empty);
			HandleExit_Func();
		}
	}

	#endregion



	// ---------------------------------------------------------------------



	#region BackKey_Manager.IHalt
	string BackKey_Manager.IHalt.GetKey { get { return nameof(UI_StageSelect_Manager) + "_Activating"; } }

	#endregion
	// ---------------------------------------------------------------------

	#region InputSystem_Manager.IInputBlock
	string InputSystem_Manager.IInputBlock.GetBlockKey { get { return nameof(UI_StageSelect_Manager); } }
	#endregion

	// ---------------------------------------------------------------------

	#region Event Log

	public void OnStageSelectActionEventLog_Func(string _actionType, int _stageID, bool _isHidden, string _resultType)
	{
		// Logging is skipped when event logs are unavailable or the key has no data.
		if (!EventLog_Manager.Instance.IsEventLogAvailable) return;

		EventLogData _data = stageSelectActionEventLogKey.GetData;
		if (_data == null) return;

		int _eventLogStageID = _stageID;
		bool _eventLogIsHidden = _isHidden;
		// A negative ID means the caller passed no stage, so the stage and hidden flag are
		// resolved here.
		if (_eventLogStageID < 0)
		{
			_eventLogStageID = GetCurrentStageIDForEventLog_Func(out _eventLogIsHidden);
		}

		EventLog_Manager.Instance.OnLogEvent_Func(_data,
			new Evmeno.SDK.ParamData(_data.param1, _actionType),
			new Evmeno.SDK.ParamData(_data.param2, openSource.ToString()),
			new Evmeno.SDK.ParamData(_data.param3, IngameSystem_Manager.GetEventLogStageID_Func(_eventLogStageID, _eventLogIsHidden)),
			new Evmeno.SDK.ParamData(_data.param4, _eventLogIsHidden),
			new Evmeno.SDK.ParamData(_data.param5, _resultType),
			new Evmeno.SDK.ParamData(_data.param6, IngameSystem_Manager.GetEventLogTotalPlayTimeSec_Func())
		);
	}

	/// <summary>
	/// Lookup order is the loaded stage with its own hidden flag, then a Hidden open (forced
	/// hidden), then the user's saved stage.
	/// </summary>
	private int GetCurrentStageIDForEventLog_Func(out bool _isHidden)
	{
		_isHidden = false;

		if (IngameSystem_Manager.Instance != null && IngameSystem_Manager.Instance.GetCurrentStageClass != null)
		{
			_isHidden = IngameSystem_Manager.Instance.GetCurrentStageClass.IsHidden;
			return IngameSystem_Manager.Instance.GetCurrentStageID;
		}

		if (IngameSystem_Manager.Instance != null && openSource == OpenSource.Hidden)
		{
			_isHidden = true;
			return IngameSystem_Manager.Instance.GetCurrentStageID;
		}

		if (UserSystem_Manager.Instance != null)
		{
			return UserSystem_Manager.Instance.stage.GetCurrentStageID;
		}

		// Returns 0 when neither manager instance exists.
		return 0;
	}

	#endregion
}
