/*
 * Runs a scene character that reacts to props entering its trigger. A prop that matches the target
 * prop, and passes the clear condition if one is set, clears the character: colliders, input and
 * physics go off, the success sound plays, stage-specific event logs are written and the stage may
 * clear. Any other prop takes the fail path. Every reaction is an ActionType looked up in one
 * HostModuleRouter, which Init_Func empties and refills from the serialized containers. Input,
 * animation completion, colour changes and dynamic data all go through that router, and Init_Func
 * must run before Activate_Func.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Spine;
using Spine.Unity;
using Sirenix.OdinInspector;
using Evmeno;
using Evmeno.InputSystem;
using Evmeno.DynamicData;
using Evmeno.Sound;
using Evmeno.ExternalAsset.Spine_C;
using Evmeno.CatchInterface;
using EventDriven;

public class Character_Script : SerializedMonoBehaviour, ICharPlayAni, ICatch_C, InputController_Script.IInputModel, IModuleHost, IDynamicValue, IReceiveDyData
{
	#region Variables
	/// <summary>
	/// Single registry of every module container on this character; every TryGet_Func and
	/// Dispatch_Func below resolves action types through it, so a container missing from Init_Func
	/// is never reached.
	/// </summary>
	private readonly HostModuleRouter hostModuleRouter = new HostModuleRouter();

	//Ani
	[SerializeField] protected SpineController_Ingame spineClass;
	/// <summary>
	/// Played looping on activation; OnPlayAni_Func also compares requests against this name to
	/// redirect them once the character has cleared.
	/// </summary>
	[SerializeField][SpineAnimation] private string idleAniStr;

	/// <summary>
	/// Passed to the entering prop's IsStateResult_Func to decide a clear; when left unassigned,
	/// the first prop that clears is stored here.
	/// </summary>
	[SerializeField] private Prop_Script targetProp;

	[SerializeField] private SfxType successSfxStr;
	[SerializeField] private SfxType failSfxStr;

	/// <summary>
	/// Must be assigned before GetDialPivotPos is read, since that getter dereferences it without a
	/// null check.
	/// </summary>
	[SerializeField] private Transform dialPivotTrf;
	public Prop_Script GetTargetProp
	{
		get
		{
			return this.targetProp;
		}
	}
	//Active할 때
	[SerializeField] private ModuleComponentContainer activeComponentContainer;


	//InputController와 연관된 이벤트
	private Dictionary<ActionType, ModuleComponentContainer> actionTypeToPropCompoContainerDic;


	//InputController 구독
	[SerializeField] private ModuleComponentContainer mouseDownComponentContainer;
	[SerializeField] private ModuleComponentContainer mouseDragComponentContainer;
	[SerializeField] private ModuleComponentContainer mouseUpComponentContainer;
	[SerializeField] private ModuleComponentContainer dragBeginComponentContainer;
	[SerializeField] private ModuleComponentContainer dragEndComponentContainer;

	//캐릭터 고유 이펙트 출력 ------------------------------------------------------------------------
	[SerializeField] private ModuleComponentContainer successModuleEnterComponent;

	[SerializeField] private ModuleComponentContainer failModuleComponent;

	[SerializeField] private ModuleComponentContainer triggerExitComponentContainer;

	[SerializeField] private ModuleComponentContainer aniDoneModuleComponetContainer;

	[SerializeField] private ModuleComponentContainer colorChangeModuleComponetContainer;

	//DyData전용
	[SerializeField] private ModuleComponentContainer dyDataContainer;





	//Clear조건
	[SerializeField]
	private ModuleCompoComplexConditional_Script clearConditionClass;


	/// <summary>
	/// When true, clearing also disables every Collider2D on this object and its children, not just
	/// the two assigned colliders.
	/// </summary>
	[SerializeField] private bool isAllColliderOffWhenClear = true;


	[SerializeField]
	private Collider2D collision2D;
	[SerializeField]
	private Collider2D trigger2D;
	/// <summary>
	/// When false, clearing still runs all character-side effects but does not notify
	/// IngameSystem_Manager of a stage clear.
	/// </summary>
	[SerializeField] private bool isStageClear = true;

	[SerializeField] private bool isNoInput;

	[SerializeField] private string key;

	/// <summary>
	/// Set false on clear, true again by Activate_Func, and set either way by OnInteraction_Func;
	/// while false, idle animation requests are redirected.
	/// </summary>
	private bool canInteract = true;
	public string GetDyKey
	{
		get
		{
			// Always returns the fixed type name, unlike GetKey, which prefers the serialized key.
			return "Character_Script";
		}
	}
	public string GetKey
	{
		get
		{
			// Example: key "Door" returns "Door"; key "" or "   " falls back to
			// "Character_Script", so the result is never blank.
			if (Evmeno_Library.IsNullOrWhiteSpace_Func(this.key) == false)
			{
				return this.key;
			}
			return "Character_Script";
		}
	}
	public Transform GetTrf
	{
		get
		{
			return base.transform;
		}
	}
	public Collider2D GetCollision2D
	{
		get
		{
			return this.collision2D;
		}
	}
	public Collider2D GetTrigger2D
	{
		get
		{
			return this.trigger2D;
		}
	}
	
	


	public Vector2 GetDialPivotPos
	{
		get
		{
			return this.dialPivotTrf.position;
		}
	}
	/// <summary>
	/// Always true here; subclasses override it to allow dragging.
	/// </summary>
	public virtual bool IsBlockDrag
	{
		get
		{
			return true;
		}
	}
	#endregion
	/// <summary>
	/// Order matters: Spine is initialised first, then the router is emptied so that calling
	/// Init_Func again does not leave earlier registrations behind, then each container is
	/// registered. Deactivate_Func(true) returns without touching the router or Spine, so
	/// initialising never deactivates anything.
	/// </summary>
	public virtual void Init_Func()
	{
		if (this.spineClass != null)
		{
			this.spineClass.Init_Func();
		}
		this.hostModuleRouter.Clear_Func();

		this.InitPropCompo_Func(this.activeComponentContainer);

		this.InitPropCompo_Func(this.mouseDownComponentContainer);
		this.InitPropCompo_Func(this.mouseDragComponentContainer);
		this.InitPropCompo_Func(this.mouseUpComponentContainer);
		this.InitPropCompo_Func(this.dragBeginComponentContainer);
		this.InitPropCompo_Func(this.dragEndComponentContainer);
		this.InitPropCompo_Func(this.successModuleEnterComponent);
		this.InitPropCompo_Func(this.failModuleComponent);
		this.InitPropCompo_Func(this.aniDoneModuleComponetContainer);
		this.InitPropCompo_Func(this.triggerExitComponentContainer);
		this.InitPropCompo_Func(this.colorChangeModuleComponetContainer);
		this.InitPropCompo_Func(this.dyDataContainer);

		this.actionTypeToPropCompoContainerDic = this.hostModuleRouter.GetContainerDic;
		

		if (this.clearConditionClass != null)
		{
			// Initialised with no argument; its conditions are only evaluated later, in
			// OnTriggerEnter_Func, with ActionType.None.
			this.clearConditionClass.Init_Func(null);
		}
		this.Deactivate_Func(true);
	}
	
	/// <summary>
	/// Registers one container under this transform with a null third argument; a subclass can call
	/// this to add its own containers during Init_Func.
	/// </summary>
	protected void InitPropCompo_Func(ModuleComponentContainer _moduleCompoContainer)
	{
		this.hostModuleRouter.Register_Func(
			transform,
			_moduleCompoContainer,
			null);
	}
	/// <summary>
	/// The clear condition is activated before anything else, and modules are activated before the
	/// Activate action is dispatched, so Activate handlers run on live modules. The idle loop
	/// starts and the completion callback is subscribed on every call.
	/// </summary>
	public virtual void Activate_Func(bool _isStageCall)
	{
		this.canInteract = true;

		
		if (this.clearConditionClass != null)
		{
			this.clearConditionClass.Activate_Func();
		}

		

		

		//Ani
		if (this.spineClass != null)
		{
			this.spineClass.Activate_Func();
			this.spineClass.PlayAni_Func(idleAniStr, true);
			this.spineClass.Subscribe_AniComplete_Func(this.CallDel_OnAnimationComplete_Func);

		}

		//액션 초기화, Init이나 다른 Action초기화해서 처리
		this.hostModuleRouter.ActivateAll_Func();



		this.hostModuleRouter.Dispatch_Func(ActionType.Activate);



	}
	//Trigger Processing
	public void OnTriggerEnter_Func(IModuleHost _iModuleHost, string _key = null)
	{
		// Only Prop_Script hosts can clear the character; any other host goes straight to the fail
		// path with its key.
		var _propClass = _iModuleHost as Prop_Script;
		if (_propClass != null)
		{
			this.OnTriggerEnter_Func(_propClass, _key);
			return;
		}
		this.OnFailTrigger_Func(_iModuleHost, _key);
	}
	public void OnTriggerExit_Func(IModuleHost _iModuleHost, string _key = null)
	{
		ModuleComponentContainer _actionContainer;
		if (this.hostModuleRouter.TryGet_Func(
			ActionType.TriggerExit,
			out _actionContainer))
		{
			// TriggerExit handlers always get null data; the exiting host and key are not passed
			// on.
			DynamicData _dydata = null;

			_actionContainer.OnAction_Func(
			ActionType.TriggerExit,
			_dydata);
		}
	}

	public void OnCollisionEnter2D_Func(Collision2D _col)
	{
		
	}
	public void OnCollisionExit2D_Func(Collision2D _col)
	{
		
	}
	/// <summary>
	/// Unity's physics callback is forwarded to the public method so other code can feed collisions
	/// through the same path.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D _col)
	{
		this.OnTriggerEnter2D_Func(_col);
	}
	public void OnTriggerEnter2D_Func(Collider2D _col)
	{
		// Colliders without a Prop_Script are ignored entirely, with no fail sound or fail action.
		Prop_Script _propClass = _col.GetComponent<Prop_Script>();
		if (_propClass == null)
		{
			return;
		}

		this.OnTriggerEnter_Func(_propClass);
	}

	/// <summary>
	/// A clear needs IsTargetPropForClear_Func to pass and, when a clear condition exists, all of
	/// its conditions to be done. Example: a matching prop with one condition still open gives
	/// _clear false and runs the fail branch.
	/// </summary>
	protected virtual void OnTriggerEnter_Func(Prop_Script _propClass, string _key = null)
	{
		var _clear = false;


		if (this.IsTargetPropForClear_Func(_propClass) == true)
		{
			if (this.clearConditionClass == null)
			{
				_clear = true;
			}
			else
			{
				_clear = this.clearConditionClass.IsAllConditionsDone_Func(ActionType.None);
			}
		}

		if (_clear == true)
		{
			// Blocks later idle requests in OnPlayAni_Func, which dispatches CharEnterTargetProp
			// instead.
			canInteract = false;

			if (this.collision2D != null)
			{
				this.collision2D.enabled = false;
			}

			if (this.trigger2D != null)
			{
				this.trigger2D.enabled = false;
			}

			if (isAllColliderOffWhenClear)
			{
				foreach (var col in gameObject.GetComponentsInChildren<Collider2D>())
				{
					col.enabled = false;
				}
			}

			// Input and the rigidbody are stopped so the cleared character can no longer be
			// dragged or moved by physics.
			InputController_Script _inputController;
			if(gameObject.TryGetComponent_Func(out _inputController))
			{
				_inputController.SetInputable_Func(false);
			}

			Rigidbody2D rb;
			
			if ( gameObject.TryGetComponent_Func(out rb))
			{
				rb.Sleep();
			}



			// Sound and logs run before the stage-clear call, so they happen even when
			// isStageClear is false.
			SoundSystem_Manager.Instance.PlaySfx_Func(this.successSfxStr);
			this.TryAppendStage003RouteUseResultEventLog_Func(_propClass);
			TryAppendStage008FinalDeliverResultEventLog_Func(_propClass, true);
			TryAppendStage009CandyEventLog_Func(_propClass, true);
			TryAppendStage012FinalDeliverResultEventLog_Func(_propClass, true);
			TryAppendStage015FinalDeliveryResultEventLog_Func(_propClass, true);

			if (this.isStageClear == true)
			{
				IngameSystem_Manager.Instance.OnStageClear_Func();
			}

			if (this.targetProp == null)
			{
				this.targetProp = _propClass;
			}

			// The delivered prop's motion is halted before the CharEnterTargetProp handlers run.
			_propClass.OnVelocityStop_Func();

			ModuleComponentContainer _actionContainer;
			if (this.hostModuleRouter.TryGet_Func(
				ActionType.CharEnterTargetProp,
				out _actionContainer))
			{
				_actionContainer.OnAction_Func(ActionType.CharEnterTargetProp);
			}
		}
		else
		{
			// The failure branch writes the same logs as success with a Rejected state, except the
			// route log, which is only written on success.
			TryAppendStage008FinalDeliverResultEventLog_Func(_propClass, false);
			TryAppendStage009CandyEventLog_Func(_propClass, false);
			TryAppendStage012FinalDeliverResultEventLog_Func(_propClass, false);
			TryAppendStage015FinalDeliveryResultEventLog_Func(_propClass, false);
			this.OnFailTrigger_Func(_propClass, _key);
		}
	}

	/// <summary>
	/// The fail sound plays even when no CharEnterFailProp container exists. Data is only built
	/// when both host and key are present; the OnTriggerEnter2D_Func path passes no key, so its
	/// handlers get null.
	/// </summary>
	protected void OnFailTrigger_Func(IModuleHost _iModuleHost = null, string _key = null)
	{
		SoundSystem_Manager.Instance.PlaySfx_Func(this.failSfxStr);

		ModuleComponentContainer _actionContainer;

		

		if (this.hostModuleRouter.TryGet_Func(
				ActionType.CharEnterFailProp,
				out _actionContainer))
		{
			DynamicData _dydata = null;

			if (_iModuleHost != null &&
				_key.IsNullOrWhiteSpace_Func() == false)
			{
				_dydata = PropDynamicDataContract.CreateTriggerEnter_Func(
					_iModuleHost,
					_key);
			}

			_actionContainer.OnAction_Func(
				ActionType.CharEnterFailProp,
				_dydata);
		}
	}

	/// <summary>
	/// Returns unless the current stage ID is 2 and the prop name is exactly "RedBall"; the subject
	/// is the object's name.
	/// </summary>
	private void TryAppendStage003RouteUseResultEventLog_Func(Prop_Script _propClass)
	{
		if (IngameSystem_Manager.Instance == null ||
			IngameSystem_Manager.Instance.GetCurrentStageID != 2)
		{
			return;
		}

		if (_propClass == null || _propClass.GetPropName != "RedBall")
		{
			return;
		}

		string _subjectName = this.gameObject != null ? this.gameObject.name : "Character";
		IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
			"RouteUseResult",
			_subjectName,
			_propClass.GetPropName,
			"ClearProgress");
	}

	private void TryAppendStage008FinalDeliverResultEventLog_Func(
		Prop_Script _propClass,
		bool _isAccepted)
	{
		if (IngameSystem_Manager.Instance == null ||
			IngameSystem_Manager.Instance.GetCurrentStageID != 7)
		{
			return;
		}

		if (_propClass == null)
		{
			return;
		}

		string _propName = _propClass.GetPropName;
		string _propKey = _propClass.GetPropKey;
		// Example: "RedBall (2)" matches the prefix, "RedBall2" does not, and any prop whose key
		// is "Ball" matches whatever its name.
		bool _isBallProp =
			_propKey == "Ball" ||
			_propName == "RedBall_S8" ||
			_propName.StartsWith("RedBall_S8 (", StringComparison.Ordinal) ||
			_propName == "RedBall" ||
			_propName.StartsWith("RedBall (", StringComparison.Ordinal);

		if (_isBallProp == false)
		{
			return;
		}

		// GetKey never returns blank, so the subject is the key or the fixed type name.
		string _subjectName = this.GetKey.IsNullOrWhiteSpace_Func() == false
			? this.GetKey
			: this.gameObject.name;
		string _targetName = _propName.IsNullOrWhiteSpace_Func() == false
			? _propName
			: _propKey;
		string _stateValue = _isAccepted ? "Accepted" : "Rejected";

		IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
			"FinalDeliverResult",
			_subjectName,
			_targetName,
			_stateValue);
	}

	private void TryAppendStage009CandyEventLog_Func(
		Prop_Script _propClass,
		bool _isAccepted)
	{
		if (IngameSystem_Manager.Instance == null ||
			IngameSystem_Manager.Instance.GetCurrentStageID != 8)
		{
			return;
		}

		if (_propClass == null)
		{
			return;
		}

		// Only objects named exactly "Character_Friends" or "Character" log here; any other name
		// returns without logging.
		string _characterObjName = this.gameObject != null ? this.gameObject.name : string.Empty;
		bool _isFriendCharacter = string.Equals(
			_characterObjName,
			"Character_Friends",
			StringComparison.Ordinal);
		bool _isCatCharacter = string.Equals(
			_characterObjName,
			"Character",
			StringComparison.Ordinal);

		if (_isFriendCharacter == false && _isCatCharacter == false)
		{
			return;
		}

		string _propName = _propClass.GetPropName;
		string _propKey = _propClass.GetPropKey;
		string _targetName = _propName.IsNullOrWhiteSpace_Func() == false
			? _propName
			: _propKey;
		if (_targetName.IsNullOrWhiteSpace_Func())
		{
			_targetName = "Unknown";
		}

		string _stateValue = _isAccepted ? "Accepted" : "Rejected";
		string _deliveryState = _isFriendCharacter ? "Friend" : "Cat";

		// Two events are written per delivery: the response with the prop name, then the target
		// state, "Friend" or "Cat".
		IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
			_isFriendCharacter ? "FriendResponse" : "CatResponse",
			_characterObjName,
			_targetName,
			_stateValue);
		IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
			"DeliveryTargetState",
			_characterObjName,
			_deliveryState,
			_stateValue);

		// The candy event is only added for the friend object on acceptance, and only when the
		// prop name is exactly "Prop_Candy_Yellow".
		if (_isFriendCharacter == false || _isAccepted == false)
		{
			return;
		}

		bool _isDeliveredCandy = string.Equals(
			_propName,
			"Prop_Candy_Yellow",
			StringComparison.Ordinal);
		if (_isDeliveredCandy == false)
		{
			return;
		}

		IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
			"CandyDelivered",
			_characterObjName,
			"Delivered",
			"Success");
	}

	private void TryAppendStage012FinalDeliverResultEventLog_Func(
		Prop_Script _propClass,
		bool _isAccepted)
	{
		if (IngameSystem_Manager.Instance == null ||
			IngameSystem_Manager.Instance.GetCurrentStageID != 11)
		{
			return;
		}

		// Logs only when this instance is an S12_FinalCharacter_Script and the prop is an
		// S12_Prop_Script.
		if ((this is S12_FinalCharacter_Script) == false)
		{
			return;
		}

		var _s12Prop = _propClass as S12_Prop_Script;
		if (_s12Prop == null)
		{
			return;
		}

		string _subjectName = this.GetKey.IsNullOrWhiteSpace_Func() == false
			? this.GetKey
			: this.gameObject.name;
		string _propName = _s12Prop.GetPropName.IsNullOrWhiteSpace_Func() == false
			? _s12Prop.GetPropName
			: _s12Prop.gameObject.name;
		// Shape comes from the object name, not the prop name. Example: object "Circle_Red" with
		// prop name "Ball" gives "Prop:Ball;Color:<colour>;Shape:Circle".
		string _shapeName = _s12Prop.name.Contains("Circle") ? "Circle" : "Other";
		string _targetName =
			$"Prop:{_propName};Color:{_s12Prop.GetPropColor_Func()};Shape:{_shapeName}";
		string _stateValue = _isAccepted ? "Accepted" : "Rejected";

		IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
			"FinalDeliverResult",
			_subjectName,
			_targetName,
			_stateValue);
	}

	private void TryAppendStage015FinalDeliveryResultEventLog_Func(
		Prop_Script _propClass,
		bool _isAccepted)
	{
		if (IngameSystem_Manager.Instance == null ||
			IngameSystem_Manager.Instance.GetCurrentStageID != 14)
		{
			return;
		}

		string _subjectName = this.GetKey.IsNullOrWhiteSpace_Func() == false
			? this.GetKey
			: this.gameObject.name;
		// An S15 prop reports its craft output state; other props report their name or object
		// name, and a null prop yields "Unknown".
		string _deliveredStateValue = null;
		var _s15Prop = _propClass as S15_Prop_Script;
		if (_s15Prop != null)
		{
			_deliveredStateValue = _s15Prop.GetStage15CraftOutputStateValue_Func();
		}
		else if (_propClass != null)
		{
			_deliveredStateValue = _propClass.GetPropName.IsNullOrWhiteSpace_Func() == false
				? _propClass.GetPropName
				: _propClass.gameObject.name;
		}

		if (_deliveredStateValue.IsNullOrWhiteSpace_Func())
		{
			_deliveredStateValue = "Unknown";
		}

		IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
			"FinalDeliveryResult",
			_subjectName,
			_deliveredStateValue,
			_isAccepted ? "Accepted" : "Rejected");
	}

	

	/// <summary>
	/// Delegates the match to the entering prop against targetProp; subclasses override this to
	/// change which props clear.
	/// </summary>
	protected virtual bool IsTargetPropForClear_Func(Prop_Script _propClass)
	{
		if (_propClass == null)
		{
			return false;
		}

		return _propClass.IsStateResult_Func(this.targetProp);
	}
	#region Spine Ani
	public virtual void OnAniDone_Func(string _key)
	{
		ModuleComponentContainer _actionContainer;
		if (this.hostModuleRouter.TryGet_Func(
				ActionType.AniDone,
				out _actionContainer) == true)
		{
			// The finished animation's name is packed as data so AniDone handlers can tell
			// animations apart.
			var _dydata = PropDynamicDataContract.CreateAnimationDone_Func(_key);

			_actionContainer.OnAction_Func(
				ActionType.AniDone,
				_dydata);
		}
	}
	[System.Serializable]
	public class CharAniControl
	{
		[SerializeField] private SpineAniData spineAniData;
		public string GetSpineAniStr
		{
			get
			{
				// Uses SpineAniData's explicit string conversion.
				return (string)this.spineAniData;
			}
		}
	}
	#endregion
	#region IModuleHost
	public void OnPropColor_Func(
		PropColorType _propColorType,
		string _triggerKey = null,
		float _duration = -1)
	{


		ModuleComponentContainer _actionContainer;
		if (this.hostModuleRouter.TryGet_Func(
			ActionType.PropColorChange,
			out _actionContainer) == false)
		{
			return;
		}

		// Only the colour and trigger key are packed into the data; the duration argument is not
		// forwarded.
		var _dyData = PropDynamicDataContract.CreatePropColorForModule_Func(
			_propColorType,
			_triggerKey);

		_actionContainer.OnAction_Func(
			ActionType.PropColorChange,
			_dyData);
	}

	public void OnSendDyData_Func(DynamicData _dydata)
	{
		ModuleComponentContainer _componentContainer;
		if (this.hostModuleRouter.
			TryGet_Func(
			ActionType.DyDataCall,
			out _componentContainer) == false)
		{
			return;
		}

		_componentContainer.OnAction_Func(
			ActionType.DyDataCall,
			_dydata);
	}

	/// <summary>
	/// Entry point that all input callbacks funnel into; subclasses override it to intercept
	/// actions before the router.
	/// </summary>
	public virtual void OnAction_Func(
		ActionType _actionType,
		DynamicData _dyData = null)
	{
		this.hostModuleRouter.Dispatch_Func(
			_actionType,
			_dyData);
	}
	#endregion
	#region ICharPlayAni
	public void OnPlayAni_Func(
		string _aniNameStr,
		bool _isLoop = false,
		Action<string> _onCompleteAction = null)
	{
        // After a clear, an idle request is replaced by a CharEnterTargetProp dispatch, so cleared
        // characters keep their target-reached handling instead of returning to idle.
        if (canInteract == false && idleAniStr.IsCompare_Func(_aniNameStr))
        {
			hostModuleRouter.Dispatch_Func(ActionType.CharEnterTargetProp);
			return;
        }

		// Requires spineClass to be set; TryPlaySpineAni_Func is the variant that returns false
		// when it is missing.
		this.spineClass.PlayAni_Func(_aniNameStr, _isLoop);
		if (_onCompleteAction != null)
		{
			// The callback is added to Spine's completion subscribers; Unsubscribe_PlayAni_Func
			// removes it.
			this.spineClass.Subscribe_AniComplete_Func(_onCompleteAction);
		}
	}

	public bool TryPlaySpineAni_Func(string _aniNameStr, bool _isLoop = false)
	{
		if (this.spineClass == null)
		{
			return false;
		}

		this.spineClass.PlayAni_Func(_aniNameStr, _isLoop);
		return true;
	}

	public void OnInteraction_Func(bool _isOn)
	{
		this.canInteract = _isOn;
	}

	public void Unsubscribe_PlayAni_Func(Action<string> _del)
	{
		this.spineClass.Unsubscribe_AniComplete_Func(_del);
	}
	#endregion
	public void CallDel_OnAnimationComplete_Func(string _aniNameStr)
	{
		// Looping animations never raise AniDone; only one-shot completions reach the AniDone
		// containers.
		if (spineClass.IsLoopAni == false)
		{
			this.OnAniDone_Func(_aniNameStr);
		}
	}
	/// <summary>
	/// With _isInit true nothing happens, which is how Init_Func calls it; only a later call
	/// deactivates modules and Spine.
	/// </summary>
	public void Deactivate_Func(bool _isInit = false)
	{
		if (_isInit == false)
		{
			this.hostModuleRouter.DeactivateAll_Func(_isInit);
			this.spineClass?.Deactivate_Func(false);
		}
	}
	/// <summary>
	/// Raises AniDone with the given key without any animation having finished.
	/// </summary>
	public void CallAni_Func(string _key)
	{
		this.OnAniDone_Func(_key);
	}
	/// <summary>
	/// Wraps the key as event-key data and routes it to the DyDataCall container.
	/// </summary>
	public virtual void CallEvtToDyData_Func(string _key)
	{
		var _dydata = PropDynamicDataContract.CreateEventKey_Func(_key);
		this.OnSendDyData_Func(_dydata);
	}
	/// <summary>
	/// Each input callback maps one-to-one onto an ActionType and goes through OnAction_Func.
	/// </summary>
	void InputController_Script.IInputModel.OnMouseDown_Func()
	{
		this.OnAction_Func(
			ActionType.MouseDown);
	}
	void InputController_Script.IInputModel.OnDragBegin_Func()
	{
		this.OnAction_Func(
			ActionType.DragBegin);
	}
	void InputController_Script.IInputModel.OnDragging_Func()
	{
		this.OnAction_Func(
			ActionType.Dargging);
	}
	void InputController_Script.IInputModel.OnDragEnd_Func()
	{
		this.OnAction_Func(
			ActionType.DragEnd);
	}
	void InputController_Script.IInputModel.OnMouseUp_Func()
	{
		this.OnAction_Func(
			ActionType.MouseUp);
	}
	void InputController_Script.IInputModel.OnMouseEnter_Func()
	{
		this.OnAction_Func(
			ActionType.MouseEnter);
	}
	void InputController_Script.IInputModel.OnMouseExit_Func()
	{
		this.OnAction_Func(
			ActionType.MouseExit);
	}

	GameObject ICatch_C.GetObj
	{
		get
		{
			return this.gameObject;
		}
	}
	string ICatch_C.GetCatchName
	{
		get
		{
			// Fixed display name returned for every instance, independent of GetKey.
			return "캐릭터";
		}
	}
}
