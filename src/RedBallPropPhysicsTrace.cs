/*
 * Builds structured runtime-trace records about prop physics: input actions, drag velocity
 * commands, collisions, stand-up torque and velocity clamps, plus two narrower record families for
 * a stage 006 sports ball and a stage 008 tissue prop. Each public Record method first decides
 * whether the event is worth logging, using action-type filters, angular-spike checks,
 * scoped-detail flags or path, name and key matching. It then assembles a field list, usually
 * through BuildBaseFieldList_Func, which adds prop identity, rigidbody state and collider data
 * ahead of the event's own fields. The list is handed to one of three wrappers, each bound to its
 * own group array. Every wrapper prefixes the event name with EventPrefix and discards exceptions
 * thrown by the trace core.
 */
using System;
using System.Collections.Generic;
using Evmeno;
using UnityEngine;

/// <summary>RuntimeTrace 物体物理与拖拽日志。</summary>
public static class RedBallPropPhysicsTrace
{
	/// <summary>
	/// Group used by every generic physics record; IsScopedDetailEnabled_Func checks only this
	/// group, which is what lets high-frequency drag and stand-up samples through.
	/// </summary>
	public const string GroupName = "프랍_물리";
	/// <summary>
	/// Cached one-element array, so each record call passes the same group array instead of
	/// allocating a new one.
	/// </summary>
	private static readonly string[] groupArr = new[] { GroupName };

	/// <summary>
	/// Separate group for the stage 006 drag-gravity records, so they can be switched on apart from
	/// the generic physics group.
	/// </summary>
	public const string Stage006DragGravityGroupName = "6스테이지_드래그중력";
	private static readonly string[] stage006DragGravityGroupArr = new[] { Stage006DragGravityGroupName };

	/// <summary>
	/// Prepended to every event name by the record wrappers; for example, phase "Begin" in
	/// RecordDrag_Func produces "RedBall.PropPhysics.Drag.Begin".
	/// </summary>
	public const string EventPrefix = "RedBall.PropPhysics.";
	/// <summary>
	/// Compared against the absolute Rigidbody2D angular velocity (degrees per second) as an
	/// inclusive bound: 180 and -180 count as spikes, 179.9 does not.
	/// </summary>
	public const float AngularSpikeThresholdDeg = 180.0f;

	/// <summary>
	/// Group for the stage 008 tissue records, kept separate from the generic physics group.
	/// </summary>
	public const string Stage008TissueGroupName = "8스테이지_물티슈";
	private static readonly string[] stage008TissueGroupArr = new[] { Stage008TissueGroupName };
	/// <summary>
	/// Exact, case-sensitive prop key and object name that mark the tissue prop in
	/// IsStage008TissueTraceTarget_Func and IsStage008TissuePathOrName_Func.
	/// </summary>
	private const string Stage008TissuePropKey = "Tissue";
	/// <summary>
	/// Constant attached as the issueId field to every tissue record by
	/// BuildStage008TissueFieldList_Func.
	/// </summary>
	private const string Stage008TissueIssueId = "ISSUE-26";

	/// <summary>생성 Trace 字段。</summary>
	public static RuntimeTraceFieldData Field_Func(string _key, object _value)
	{
		// Thin forwarder, so the many field calls in this class stay short.
		return RuntimeTraceCore.Field_Func(_key, _value);
	}

	/// <summary>判断相关调试组是否开启。</summary>
	public static bool IsScopedDetailEnabled_Func()
	{
		// Returns true when detail for the physics group is enabled;
		// ShouldRecordHighFrequency_Func uses it to admit every high-frequency sample regardless
		// of angular speed.
		return RuntimeTraceCore.IsAnyScopedDetailEnabled_Func(groupArr);
	}

	/// <summary>记录 Prop 行为入口。</summary>
	public static void RecordPropAction_Func(Prop_Script _propClass, Rigidbody2D _rigid, EventDriven.ActionType _actionType)
	{
		// Only these four pointer and drag transitions are logged; any other action type returns
		// without recording anything.
		if (_actionType != EventDriven.ActionType.MouseDown
			&& _actionType != EventDriven.ActionType.DragBegin
			&& _actionType != EventDriven.ActionType.DragEnd
			&& _actionType != EventDriven.ActionType.MouseUp)
		{
			return;
		}

		// Passes a null phase key, so no phase field is added and the list starts with propPath.
		RecordWithGroups_Func(RuntimeTraceLogKind.State, "PropAction", "Prop input action was dispatched.", BuildBaseFieldList_Func(_propClass, _rigid, null, null,
			Field_Func("actionType", _actionType)).ToArray());
	}

	/// <summary>记录 6 关运动球输入事件。</summary>
	public static void RecordStage006DragGravityInputEvent_Func(string _eventName, Component _source, Component _controller, bool _isInputable,
		bool _isMouseButtonHeld, bool _isMouseButtonDown, bool _isMouseButtonUp, bool _isManagerDragging, Vector2 _screenPos)
	{
		// Checks the controller's own Rigidbody2D first; a null prop makes the check use the
		// rigidbody's transform path.
		if (!IsStage006SportsBallTraceTarget_Func(null, _controller != null ? _controller.GetComponent<Rigidbody2D>() : null))
		{
			// Fallback for a controller without a Rigidbody2D: the controller's own path must
			// contain both "Stage_006" and "SportsBall" (case-sensitive), otherwise nothing is
			// logged.
			string path = GetTracePath_Func(_controller);
			if (string.IsNullOrEmpty(path) || !path.Contains("Stage_006") || !path.Contains("SportsBall"))
			{
				return;
			}
		}

		// Logs only raw input flags and screen position to the stage 006 group, without the base
		// prop, rigid and collider fields.
		RecordStage006DragGravityWithGroups_Func(
			RuntimeTraceLogKind.State,
			"Stage006DragGravity.Input." + _eventName,
			"Stage 006 drag gravity raw input event was observed.",
			Field_Func("sourcePath", GetTracePath_Func(_source)),
			Field_Func("controllerPath", GetTracePath_Func(_controller)),
			Field_Func("isInputable", _isInputable),
			Field_Func("isMouseButtonHeld", _isMouseButtonHeld),
			Field_Func("isMouseButtonDown", _isMouseButtonDown),
			Field_Func("isMouseButtonUp", _isMouseButtonUp),
			Field_Func("isManagerDragging", _isManagerDragging),
			Field_Func("screen.x", _screenPos.x),
			Field_Func("screen.y", _screenPos.y));
	}

	/// <summary>记录 6 关运动球 PropAction 结果。</summary>
	public static void RecordStage006DragGravityPropActionResult_Func(Prop_Script _propClass, Rigidbody2D _rigid, EventDriven.ActionType _actionType,
		float _gravityBefore, float _gravityAfter)
	{
		// Unlike the input event, this has no path fallback; a prop or rigidbody outside a
		// Stage_006 SportsBall path is skipped.
		if (!IsStage006SportsBallTraceTarget_Func(_propClass, _rigid))
		{
			return;
		}

		// A gravity scale of about zero after the action is raised as a warning; delta is after
		// minus before, e.g. 1 to 0 gives -1.
		RecordStage006DragGravityWithGroups_Func(
			Mathf.Approximately(_gravityAfter, 0.0f) ? RuntimeTraceLogKind.Warning : RuntimeTraceLogKind.State,
			"Stage006DragGravity.PropActionResult",
			"Stage 006 sports ball action dispatch result was observed.",
			BuildBaseFieldList_Func(_propClass, _rigid, null, null,
				Field_Func("actionType", _actionType),
				Field_Func("gravity.before", _gravityBefore),
				Field_Func("gravity.after", _gravityAfter),
				Field_Func("gravity.delta", _gravityAfter - _gravityBefore)).ToArray());
	}

	/// <summary>记录 6 关运动球重力设置结果。</summary>
	public static void RecordStage006DragGravitySet_Func(Component _source, Rigidbody2D _rigid, EventDriven.ActionType _actionType, bool _isState,
		float _defaultGravityScale, float _gravityBefore, float _gravityAfter)
	{
		// The target is judged only from the rigidbody's transform path, because no prop is
		// passed.
		if (!IsStage006SportsBallTraceTarget_Func(null, _rigid))
		{
			return;
		}

		// Same warning rule as the action result: a gravity scale approximately equal to zero
		// after the set becomes a warning.
		RecordStage006DragGravityWithGroups_Func(
			Mathf.Approximately(_gravityAfter, 0.0f) ? RuntimeTraceLogKind.Warning : RuntimeTraceLogKind.State,
			"Stage006DragGravity.RigidGravitySet",
			"Stage 006 sports ball gravity set module was executed.",
			BuildBaseFieldList_Func(null, _rigid, null, null,
				Field_Func("sourcePath", GetTracePath_Func(_source)),
				Field_Func("actionType", _actionType),
				Field_Func("isState", _isState),
				Field_Func("defaultGravityScale", _defaultGravityScale),
				Field_Func("gravity.before", _gravityBefore),
				Field_Func("gravity.after", _gravityAfter),
				Field_Func("gravity.delta", _gravityAfter - _gravityBefore)).ToArray());
	}

	/// <summary>记录拖拽速度写入。</summary>
	public static void RecordDrag_Func(string _phase, Prop_Script _propClass, Rigidbody2D _rigid, Vector2 _mouseWorld, Vector2 _desiredPos,
		Vector2 _moveDir, bool _useMouseOffset, float _maxPower, float _multiplePower, bool _isHighFrequency)
	{
		// High-frequency samples are dropped unless physics-group detail is enabled or the
		// rigidbody is already spinning at or above the spike threshold; low-frequency calls
		// always record.
		if (_isHighFrequency && !ShouldRecordHighFrequency_Func(_rigid))
		{
			return;
		}

		// The log level comes from the rigidbody's current angular velocity, not from the drag
		// values being logged.
		RecordWithGroups_Func(IsAngularSpike_Func(_rigid) ? RuntimeTraceLogKind.Warning : RuntimeTraceLogKind.State, "Drag." + _phase, "Prop drag velocity command was applied.",
			BuildBaseFieldList_Func(_propClass, _rigid, "dragPhase", _phase,
				Field_Func("useMouseOffset", _useMouseOffset),
				Field_Func("maxPower", _maxPower),
				Field_Func("multiplePower", _multiplePower),
				Field_Func("mouseWorld.x", _mouseWorld.x),
				Field_Func("mouseWorld.y", _mouseWorld.y),
				Field_Func("desiredPos.x", _desiredPos.x),
				Field_Func("desiredPos.y", _desiredPos.y),
				Field_Func("moveDir.x", _moveDir.x),
				Field_Func("moveDir.y", _moveDir.y)).ToArray());
	}

	/// <summary>记录拖拽碰撞钳制。</summary>
	public static void RecordDragCollisionClamp_Func(Prop_Script _propClass, Rigidbody2D _rigid, Collider2D _selfCollider, Collider2D _hitCollider,
		Vector2 _beforeMoveDir, Vector2 _afterMoveDir, float _hitDistance, float _skin)
	{
		// Always logged as a warning. Speeds are vector magnitudes, e.g. a moveDir of (3, 4) is
		// logged as speed 5.
		RecordWithGroups_Func(RuntimeTraceLogKind.Warning, "DragCollisionClamp", "Prop drag velocity was clamped before collider penetration.",
			BuildBaseFieldList_Func(_propClass, _rigid, null, null,
				Field_Func("selfColliderPath", GetTracePath_Func(_selfCollider)),
				Field_Func("hitColliderPath", GetTracePath_Func(_hitCollider)),
				Field_Func("hitDistance", _hitDistance),
				Field_Func("skin", _skin),
				Field_Func("before.moveDir.x", _beforeMoveDir.x),
				Field_Func("before.moveDir.y", _beforeMoveDir.y),
				Field_Func("before.speed", _beforeMoveDir.magnitude),
				Field_Func("after.moveDir.x", _afterMoveDir.x),
				Field_Func("after.moveDir.y", _afterMoveDir.y),
				Field_Func("after.speed", _afterMoveDir.magnitude)).ToArray());
	}

	/// <summary>记录碰撞进入、停留或离开。</summary>
	public static void RecordCollision_Func(string _phase, Component _source, IModuleHost _moduleHost, Collision2D _collision, bool isBlocked)
	{
		// A host that is not a Prop_Script leaves both prop and rigid null, so the base fields
		// record hasRigid and hasCollider as false.
		Prop_Script propScript = _moduleHost as Prop_Script;
		Rigidbody2D rigid = propScript != null ? propScript.GetRigid : null;
		// In a Unity Collision2D, collider is the body that was hit and otherCollider is the one
		// on this object, hence the crossed naming.
		Collider2D otherCollider = _collision != null ? _collision.collider : null;
		Collider2D selfCollider = _collision != null ? _collision.otherCollider : null;
		// A null collision falls back to zero velocity and zero contacts, so the record is still
		// written.
		Vector2 relativeVelocity = _collision != null ? _collision.relativeVelocity : Vector2.zero;
		List<RuntimeTraceFieldData> fieldList = BuildBaseFieldList_Func(propScript, rigid, "collisionPhase", _phase,
			Field_Func("sourcePath", GetTracePath_Func(_source)),
			Field_Func("isIgnored", isBlocked),
			Field_Func("selfColliderPath", GetTracePath_Func(selfCollider)),
			Field_Func("otherColliderPath", GetTracePath_Func(otherCollider)),
			Field_Func("relativeVelocity.x", relativeVelocity.x),
			Field_Func("relativeVelocity.y", relativeVelocity.y),
			Field_Func("relativeSpeed", relativeVelocity.magnitude),
			Field_Func("contactCount", _collision != null ? _collision.contactCount : 0));

		// Only the first contact point is added; extra contacts appear only in the contactCount
		// field.
		if (_collision != null && 0 < _collision.contactCount)
		{
			ContactPoint2D contact = _collision.GetContact(0);
			fieldList.Add(Field_Func("contact0.point.x", contact.point.x));
			fieldList.Add(Field_Func("contact0.point.y", contact.point.y));
			fieldList.Add(Field_Func("contact0.normal.x", contact.normal.x));
			fieldList.Add(Field_Func("contact0.normal.y", contact.normal.y));
		}

		// As in RecordDrag_Func, the level reflects the prop rigidbody's live angular velocity; a
		// null rigid always gives State.
		RecordWithGroups_Func(IsAngularSpike_Func(rigid) ? RuntimeTraceLogKind.Warning : RuntimeTraceLogKind.State, "Collision." + _phase, "Prop collision event was observed.",
			fieldList.ToArray());
	}

	/// <summary>记录自动站立接触暂停。</summary>
	public static void RecordAutoStandUpContact_Func(string _phase, Prop_Script _propClass, Rigidbody2D _rigid, Collision2D _collision,
		int _autoStandUpContactCount, float _resumeBlockedUntil, bool _isSuspended, bool _isClampApplied,
		float _beforeAngularVelocity, float _afterAngularVelocity, float _maxAngularSpeedDeg = 0f)
	{
		// Null collision yields empty other-collider path and zero relative velocity rather than
		// skipping the record.
		Collider2D otherCollider = _collision != null ? _collision.collider : null;
		Vector2 relativeVelocity = _collision != null ? _collision.relativeVelocity : Vector2.zero;
		// Warns when a clamp was applied or the pre-clamp angular speed reached the threshold,
		// e.g. before = -200 warns even with no clamp.
		RecordWithGroups_Func(_isClampApplied || AngularSpikeThresholdDeg <= Mathf.Abs(_beforeAngularVelocity)
			? RuntimeTraceLogKind.Warning : RuntimeTraceLogKind.State,
			"AutoStandUpContact." + _phase, "Prop auto stand-up contact suspension was evaluated.",
			BuildBaseFieldList_Func(_propClass, _rigid, "autoStandUpContactPhase", _phase,
				Field_Func("otherColliderPath", GetTracePath_Func(otherCollider)),
				Field_Func("relativeVelocity.x", relativeVelocity.x),
				Field_Func("relativeVelocity.y", relativeVelocity.y),
				Field_Func("relativeSpeed", relativeVelocity.magnitude),
				Field_Func("autoStandUpContactCount", _autoStandUpContactCount),
				Field_Func("resumeBlockedUntil", _resumeBlockedUntil),
				Field_Func("isSuspended", _isSuspended),
				Field_Func("isClampApplied", _isClampApplied),
				Field_Func("before.angularVelocity", _beforeAngularVelocity),
				Field_Func("after.angularVelocity", _afterAngularVelocity),
				Field_Func("maxAngularSpeedDeg", _maxAngularSpeedDeg)).ToArray());
	}

	/// <summary>记录拖拽安全角速度钳制。</summary>
	public static void RecordDragAngularSafetyClamp_Func(string _phase, Prop_Script _propClass, Rigidbody2D _rigid, EventDriven.ActionType _actionType,
		int _autoStandUpContactCount, bool _isSuspended, float _beforeAngularVelocity, float _afterAngularVelocity, float _maxAngularSpeedDeg)
	{
		// The level is judged on the angular velocity before the clamp, so a clamp that brought
		// 250 down to 90 is still a warning.
		RecordWithGroups_Func(AngularSpikeThresholdDeg <= Mathf.Abs(_beforeAngularVelocity) ? RuntimeTraceLogKind.Warning : RuntimeTraceLogKind.State,
			"DragAngularSafetyClamp." + _phase, "Prop drag angular velocity safety clamp was applied.",
			BuildBaseFieldList_Func(_propClass, _rigid, "dragAngularClampPhase", _phase,
				Field_Func("actionType", _actionType),
				Field_Func("autoStandUpContactCount", _autoStandUpContactCount),
				Field_Func("isSuspended", _isSuspended),
				Field_Func("before.angularVelocity", _beforeAngularVelocity),
				Field_Func("after.angularVelocity", _afterAngularVelocity),
				Field_Func("maxAngularSpeedDeg", _maxAngularSpeedDeg)).ToArray());
	}

	/// <summary>记录释放速度限制。</summary>
	public static void RecordReleaseVelocityLimit_Func(Prop_Script _propClass, Rigidbody2D _rigid, EventDriven.ActionType _actionType,
		Vector2 _beforeLinearVelocity, float _beforeAngularVelocity, Vector2 _afterLinearVelocity, float _afterAngularVelocity, bool _isApplied, string _reason)
	{
		// The warning rule looks only at the angular velocity before the limit; linear speed never
		// affects the level.
		RecordWithGroups_Func(AngularSpikeThresholdDeg <= Mathf.Abs(_beforeAngularVelocity) ? RuntimeTraceLogKind.Warning : RuntimeTraceLogKind.State,
			"ReleaseVelocityLimit", "Prop release velocity limit was evaluated.",
			BuildBaseFieldList_Func(_propClass, _rigid, null, null,
				Field_Func("actionType", _actionType),
				Field_Func("isApplied", _isApplied),
				Field_Func("reason", _reason),
				Field_Func("before.linearVelocity.x", _beforeLinearVelocity.x),
				Field_Func("before.linearVelocity.y", _beforeLinearVelocity.y),
				Field_Func("before.linearSpeed", _beforeLinearVelocity.magnitude),
				Field_Func("before.angularVelocity", _beforeAngularVelocity),
				Field_Func("after.linearVelocity.x", _afterLinearVelocity.x),
				Field_Func("after.linearVelocity.y", _afterLinearVelocity.y),
				Field_Func("after.linearSpeed", _afterLinearVelocity.magnitude),
				Field_Func("after.angularVelocity", _afterAngularVelocity)).ToArray());
	}

	/// <summary>记录自动站立扭矩。</summary>
	public static void RecordStandUpTorque_Func(string _phase, Rigidbody2D _rigid, ActionModule_RigidStandUp_Script.AlignAxis _alignAxis,
		float _errorDeg, float _angularVelocity, float _torqueCmd, float _maxTorque, float _maxAngularSpeedDeg, float _stopAngularVelDeg, bool _isApplied)
	{
		// Every stand-up sample is treated as high frequency, so it is logged only with
		// physics-group detail enabled or during an angular spike.
		if (!ShouldRecordHighFrequency_Func(_rigid))
		{
			return;
		}

		// Uses the angular velocity passed by the caller for the level, while the spike gate above
		// reads the rigidbody directly.
		RecordWithGroups_Func(AngularSpikeThresholdDeg <= Mathf.Abs(_angularVelocity) ? RuntimeTraceLogKind.Warning : RuntimeTraceLogKind.State,
			"StandUp." + _phase, "Prop stand-up torque was evaluated.",
			BuildBaseFieldList_Func(null, _rigid, "standUpPhase", _phase,
				Field_Func("alignAxis", _alignAxis),
				Field_Func("errorDeg", _errorDeg),
				Field_Func("angularVelocity", _angularVelocity),
				Field_Func("torqueCmd", _torqueCmd),
				Field_Func("maxTorque", _maxTorque),
				Field_Func("maxAngularSpeedDeg", _maxAngularSpeedDeg),
				Field_Func("stopAngularVelDeg", _stopAngularVelDeg),
				Field_Func("isApplied", _isApplied)).ToArray());
	}

	/// <summary>判断是否记录高频物理样本。</summary>
	private static bool ShouldRecordHighFrequency_Func(Rigidbody2D _rigid)
	{
		// Scoped detail admits every high-frequency sample, spiking or not.
		if (IsScopedDetailEnabled_Func())
		{
			return true;
		}

		// Without detail, only spike frames get through.
		return IsAngularSpike_Func(_rigid);
	}

	/// <summary>判断角速度是否触发尖刺阈值。</summary>
	private static bool IsAngularSpike_Func(Rigidbody2D _rigid)
	{
		// A null rigidbody is never a spike, so high-frequency calls without one are dropped
		// unless detail is enabled.
		return _rigid != null && AngularSpikeThresholdDeg <= Mathf.Abs(_rigid.angularVelocity);
	}

	/// <summary>
	/// Prefers the prop's transform over the rigidbody's, then requires both substrings in the
	/// hierarchy path; no transform means false.
	/// </summary>
	private static bool IsStage006SportsBallTraceTarget_Func(Prop_Script _propClass, Rigidbody2D _rigid)
	{
		Transform targetTrf = null;
		if (_propClass != null)
		{
			targetTrf = _propClass.transform;
		}
		else if (_rigid != null)
		{
			targetTrf = _rigid.transform;
		}

		if (targetTrf == null)
		{
			return false;
		}

		string path = Evmeno_Library.GetPath_Func(targetTrf);
		return !string.IsNullOrEmpty(path)
			&& path.Contains("Stage_006")
			&& path.Contains("SportsBall");
	}

	/// <summary>组装物理样本基础字段。</summary>
	private static List<RuntimeTraceFieldData> BuildBaseFieldList_Func(Prop_Script _propClass, Rigidbody2D _rigid, string _phaseKey,
		string _phaseValue, params RuntimeTraceFieldData[] _extraFieldArr)
	{
		// Starts with room for 32 fields, roughly the base fields plus a typical set of extras.
		List<RuntimeTraceFieldData> fieldList = new List<RuntimeTraceFieldData>(32);
		// The phase field goes first when its key is not blank; the phase value itself may be
		// null.
		if (!string.IsNullOrWhiteSpace(_phaseKey))
		{
			fieldList.Add(Field_Func(_phaseKey, _phaseValue));
		}

		// Identity fields come before physics data: the path uses the prop, then the rigid, else
		// empty.
		fieldList.Add(Field_Func("propPath", GetPropPath_Func(_propClass, _rigid)));
		fieldList.Add(Field_Func("propKey", _propClass != null ? _propClass.GetPropKey : string.Empty));
		// Without a prop, the key is empty and the name falls back to the rigidbody's GameObject
		// name.
		fieldList.Add(Field_Func("propName", _propClass != null ? _propClass.GetPropName : GetObjectName_Func(_rigid)));
		// Rigid fields are added before collider fields, and both come before the caller's extras,
		// so field order stays stable across events.
		AddRigidField_Func(fieldList, _rigid);
		AddColliderField_Func(fieldList, _propClass, _rigid);

		// Null entries in the extras are skipped rather than added as empty fields.
		if (_extraFieldArr != null)
		{
			for (int i = 0; i < _extraFieldArr.Length; i++)
			{
				if (_extraFieldArr[i] != null)
				{
					fieldList.Add(_extraFieldArr[i]);
				}
			}
		}

		return fieldList;
	}

	/// <summary>添加刚体字段。</summary>
	private static void AddRigidField_Func(List<RuntimeTraceFieldData> _fieldList, Rigidbody2D _rigid)
	{
		// A missing rigidbody adds only hasRigid = false, and no other rigid.* fields.
		if (_rigid == null)
		{
			_fieldList.Add(Field_Func("hasRigid", false));
			return;
		}

		_fieldList.Add(Field_Func("hasRigid", true));
		_fieldList.Add(Field_Func("rigid.position.x", _rigid.position.x));
		_fieldList.Add(Field_Func("rigid.position.y", _rigid.position.y));
		_fieldList.Add(Field_Func("rigid.rotation", _rigid.rotation));
		_fieldList.Add(Field_Func("rigid.linearVelocity.x", _rigid.linearVelocity.x));
		_fieldList.Add(Field_Func("rigid.linearVelocity.y", _rigid.linearVelocity.y));
		// Speed is the velocity magnitude, e.g. a velocity of (0, -5) is logged as 5.
		_fieldList.Add(Field_Func("rigid.linearSpeed", _rigid.linearVelocity.magnitude));
		_fieldList.Add(Field_Func("rigid.angularVelocity", _rigid.angularVelocity));
		_fieldList.Add(Field_Func("rigid.mass", _rigid.mass));
		_fieldList.Add(Field_Func("rigid.inertia", _rigid.inertia));
		_fieldList.Add(Field_Func("rigid.gravityScale", _rigid.gravityScale));
		_fieldList.Add(Field_Func("rigid.linearDamping", _rigid.linearDamping));
		_fieldList.Add(Field_Func("rigid.angularDamping", _rigid.angularDamping));
		_fieldList.Add(Field_Func("rigid.bodyType", _rigid.bodyType));
		_fieldList.Add(Field_Func("rigid.simulated", _rigid.simulated));
		_fieldList.Add(Field_Func("rigid.centerOfMass.x", _rigid.centerOfMass.x));
		_fieldList.Add(Field_Func("rigid.centerOfMass.y", _rigid.centerOfMass.y));
	}

	/// <summary>添加碰撞器字段。</summary>
	private static void AddColliderField_Func(List<RuntimeTraceFieldData> _fieldList, Prop_Script _propClass, Rigidbody2D _rigid)
	{
		// Prefers the prop's own collider and otherwise takes the first Collider2D under the
		// rigidbody, including inactive children.
		Collider2D collider2D = _propClass != null ? _propClass.GetCollision2D : null;
		if (collider2D == null && _rigid != null)
		{
			collider2D = _rigid.GetComponentInChildren<Collider2D>(true);
		}

		if (collider2D == null)
		{
			_fieldList.Add(Field_Func("hasCollider", false));
			return;
		}

		// bounds is the world-space box; area is width times height, e.g. 2 by 0.5 gives 1.
		Bounds bounds = collider2D.bounds;
		_fieldList.Add(Field_Func("hasCollider", true));
		_fieldList.Add(Field_Func("colliderPath", GetTracePath_Func(collider2D)));
		_fieldList.Add(Field_Func("colliderType", collider2D.GetType().Name));
		_fieldList.Add(Field_Func("collider.isTrigger", collider2D.isTrigger));
		_fieldList.Add(Field_Func("bounds.size.x", bounds.size.x));
		_fieldList.Add(Field_Func("bounds.size.y", bounds.size.y));
		_fieldList.Add(Field_Func("bounds.area", bounds.size.x * bounds.size.y));
	}

	/// <summary>获取 Prop 节点路径。</summary>
	private static string GetPropPath_Func(Prop_Script _propClass, Rigidbody2D _rigid)
	{
		// Path is resolved from the prop first, then the rigidbody; with neither it is empty.
		if (_propClass != null)
		{
			return GetTracePath_Func(_propClass);
		}
		if (_rigid != null)
		{
			return GetTracePath_Func(_rigid);
		}
		return string.Empty;
	}

	/// <summary>获取物体名称。</summary>
	private static string GetObjectName_Func(Component _component)
	{
		// Null component returns an empty string, so name fields are never null.
		return _component != null && _component.gameObject != null ? _component.gameObject.name : string.Empty;
	}

	/// <summary>获取组件路径。</summary>
	private static string GetTracePath_Func(Component _component)
	{
		// Returns an empty path for a null component; every path field in this class goes through
		// here.
		return _component != null && _component.transform != null ? Evmeno_Library.GetPath_Func(_component.transform) : string.Empty;
	}

	/// <summary>按组记录 Trace。</summary>
	private static void RecordWithGroups_Func(RuntimeTraceLogKind _logKind, string _eventName, string _message, params RuntimeTraceFieldData[] _fieldArr)
	{
		// An exception thrown inside the trace core is discarded here, so recording failures do
		// not reach the caller; building the field list happens before this and is outside the
		// try.
		try
		{
			// Generic records always go to the physics group and the shared trace store.
			RuntimeTraceCore.RecordWithGroups_Func(_logKind, EventPrefix + _eventName, groupArr, _message, RuntimeTraceSink.TraceStore, _fieldArr);
		}
		catch
		{
		}
	}

	/// <summary>按 6 关运动球组记录 Trace。</summary>
	private static void RecordStage006DragGravityWithGroups_Func(RuntimeTraceLogKind _logKind, string _eventName, string _message, params RuntimeTraceFieldData[] _fieldArr)
	{
		// Same wrapper pattern, but bound to the stage 006 group.
		try
		{
			RuntimeTraceCore.RecordWithGroups_Func(_logKind, EventPrefix + _eventName, stage006DragGravityGroupArr, _message, RuntimeTraceSink.TraceStore, _fieldArr);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Checks the tissue target first and the action type second; both must pass.
	/// </summary>
	public static void RecordStage008TissueAction_Func(Prop_Script _propClass, Rigidbody2D _rigid, EventDriven.ActionType _actionType, string _phase)
	{
		if (!IsStage008TissueTraceTarget_Func(_propClass, _rigid))
		{
			return;
		}
		if (!ShouldRecordStage008TissueAction_Func(_actionType))
		{
			return;
		}

		// The prop itself is passed as the source, so sourcePath and sourceType describe the prop.
		List<RuntimeTraceFieldData> fieldList = BuildStage008TissueFieldList_Func(_propClass, _rigid, "actionPhase", _phase, _propClass,
			Field_Func("actionType", _actionType));
		RecordStage008TissueWithGroups_Func(RuntimeTraceLogKind.State, "Stage008Tissue.Action",
			"Stage 008 tissue prop action dispatch was observed.", fieldList.ToArray());
	}

	public static void RecordStage008TissueTriggerDecision_Func(PropTrigger_Script _source, IModuleHost _selfHost, Collider2D _otherCollider,
		IModuleHost _otherHost, string _phase, string _decision, string _reason, string _triggerType, string _sendType,
		string _resolvedKey, bool _willClearCollided)
	{
		// The tissue may be on either side of the trigger, so the prop is resolved from source,
		// self host, other host or other collider.
		Prop_Script tissueProp = ResolveStage008TissueProp_Func(_source, _selfHost, _otherHost, _otherCollider);
		if (!IsStage008TissueTraceTarget_Func(tissueProp, null))
		{
			return;
		}

		// Only a decision exactly equal to "Skip" (ordinal) is a warning; any other value,
		// including null, is State.
		RuntimeTraceLogKind logKind = string.Equals(_decision, "Skip", StringComparison.Ordinal) ? RuntimeTraceLogKind.Warning : RuntimeTraceLogKind.State;
		List<RuntimeTraceFieldData> fieldList = BuildStage008TissueFieldList_Func(tissueProp, tissueProp != null ? tissueProp.GetRigid : null, "triggerPhase", _phase, _source,
			Field_Func("decision", _decision),
			Field_Func("reason", _reason),
			Field_Func("triggerKey", _source != null ? _source.GetTriggerKey : string.Empty),
			Field_Func("triggerType", _triggerType),
			Field_Func("sendType", _sendType),
			Field_Func("resolvedKey", _resolvedKey),
			Field_Func("willClearCollided", _willClearCollided));
		// Host and collider snapshots are appended after the issue and source fields that
		// BuildStage008TissueFieldList_Func adds.
		AddHostField_Func(fieldList, "selfHost", _selfHost);
		AddHostField_Func(fieldList, "otherHost", _otherHost);
		AddColliderSnapshotField_Func(fieldList, "otherCollider", _otherCollider);
		RecordStage008TissueWithGroups_Func(logKind, "Stage008Tissue.TriggerDecision", "Stage 008 tissue trigger routing decision was observed.", fieldList.ToArray());
	}

	public static void RecordStage008TissueLayerCondition_Func(ConditionModule_CheckLayer_Script _source, GameObject _targetObj,
		LayerMask _compareLayerMask, bool _shouldMatch, bool _isLayerMatch, bool _result)
	{
		// With no target object there is nothing to resolve, so nothing is logged.
		if (_targetObj == null)
		{
			return;
		}

		// GetComponentInParent also checks the target itself, so a target that holds the
		// Prop_Script directly resolves to it.
		Prop_Script tissueProp = _targetObj.GetComponentInParent<Prop_Script>();
		if (!IsStage008TissueTraceTarget_Func(tissueProp, null))
		{
			return;
		}

		List<RuntimeTraceFieldData> fieldList = BuildStage008TissueFieldList_Func(tissueProp, tissueProp != null ? tissueProp.GetRigid : null, "conditionPhase", "CheckLayer", _source,
			Field_Func("targetPath", GetTracePath_Func(_targetObj.transform)),
			Field_Func("targetLayer.id", _targetObj.layer),
			Field_Func("targetLayer.name", LayerMask.LayerToName(_targetObj.layer)),
			Field_Func("compareLayerMask", _compareLayerMask.value),
			Field_Func("shouldMatch", _shouldMatch),
			Field_Func("isLayerMatch", _isLayerMatch),
			Field_Func("condition.result", _result));
		// A failed layer condition is logged as a warning, a passed one as State.
		RecordStage008TissueWithGroups_Func(_result ? RuntimeTraceLogKind.State : RuntimeTraceLogKind.Warning, "Stage008Tissue.LayerCondition",
			"Stage 008 tissue fold condition layer check was evaluated.", fieldList.ToArray());
	}

	public static void RecordStage008TissuePhysicLayer_Func(PropCompo_PhysicLayer_Script _source, Prop_Script _propClass,
		EventDriven.ActionType _actionType, int _propLayerId, int _unityLayerId, Collider2D _collider,
		bool _isOnlyTargetColliderLayerChange, bool _hasSortingGroup, int _sortingOrder)
	{
		// Only the passed prop decides the target; the rigidbody is read from the prop afterwards.
		if (!IsStage008TissueTraceTarget_Func(_propClass, null))
		{
			return;
		}

		List<RuntimeTraceFieldData> fieldList = BuildStage008TissueFieldList_Func(_propClass, _propClass != null ? _propClass.GetRigid : null, "layerPhase", "Applied", _source,
			Field_Func("actionType", _actionType),
			Field_Func("propLayerId", _propLayerId),
			Field_Func("unityLayer.id", _unityLayerId),
			Field_Func("unityLayer.name", LayerMask.LayerToName(_unityLayerId)),
			Field_Func("isOnlyTargetColliderLayerChange", _isOnlyTargetColliderLayerChange),
			Field_Func("hasSortingGroup", _hasSortingGroup),
			Field_Func("sortingOrder", _sortingOrder));
		AddColliderSnapshotField_Func(fieldList, "targetCollider", _collider);
		RecordStage008TissueWithGroups_Func(RuntimeTraceLogKind.State, "Stage008Tissue.PhysicLayer",
			"Stage 008 tissue physics layer action was applied.", fieldList.ToArray());
	}

	public static void RecordStage008TissueSpriteChange_Func(ActionModule_SpriteChange_Script _source, Prop_Script _propClass,
		EventDriven.ActionType _actionType, SpriteRenderer _targetSpriteRenderer, Sprite _beforeSprite, Sprite _afterSprite)
	{
		if (!IsStage008TissueTraceTarget_Func(_propClass, null))
		{
			return;
		}

		// Sprite names are logged as empty strings when a sprite is null, e.g. when the renderer
		// had no sprite before the change.
		List<RuntimeTraceFieldData> fieldList = BuildStage008TissueFieldList_Func(_propClass, _propClass != null ? _propClass.GetRigid : null, "foldActionPhase", "SpriteChanged", _source,
			Field_Func("actionType", _actionType),
			Field_Func("rendererPath", GetTracePath_Func(_targetSpriteRenderer)),
			Field_Func("beforeSprite", _beforeSprite != null ? _beforeSprite.name : string.Empty),
			Field_Func("afterSprite", _afterSprite != null ? _afterSprite.name : string.Empty));
		RecordStage008TissueWithGroups_Func(RuntimeTraceLogKind.State, "Stage008Tissue.SpriteChange",
			"Stage 008 tissue fold sprite action was applied.", fieldList.ToArray());
	}

	public static void RecordStage008TissueColliderSize_Func(ModuleCompoSetColliderSizeScript _source, Prop_Script _propClass,
		EventDriven.ActionType _actionType, string _phase, Collider2D _targetCollider, SpriteRenderer _targetSrdr,
		float _sizeRate, bool _isBoxColliderEdgeRadius)
	{
		if (!IsStage008TissueTraceTarget_Func(_propClass, null))
		{
			return;
		}

		// The sprite name is empty when either the renderer or its sprite is null.
		List<RuntimeTraceFieldData> fieldList = BuildStage008TissueFieldList_Func(_propClass, _propClass != null ? _propClass.GetRigid : null, "colliderSizePhase", _phase, _source,
			Field_Func("actionType", _actionType),
			Field_Func("targetSrdrPath", GetTracePath_Func(_targetSrdr)),
			Field_Func("targetSrdrSprite", _targetSrdr != null && _targetSrdr.sprite != null ? _targetSrdr.sprite.name : string.Empty),
			Field_Func("sizeRate", _sizeRate),
			Field_Func("isBoxColliderEdgeRadius", _isBoxColliderEdgeRadius));
		AddColliderSnapshotField_Func(fieldList, "targetCollider", _targetCollider);
		RecordStage008TissueWithGroups_Func(RuntimeTraceLogKind.State, "Stage008Tissue.ColliderSize",
			"Stage 008 tissue fold collider size action was observed.", fieldList.ToArray());
	}

	public static void RecordStage008TissueSetCollider_Func(PropCompo_SetCollider_Script _source, Prop_Script _propClass,
		EventDriven.ActionType _actionType, Collider2D _collider, string _controlType, string _triggerControlType,
		bool _useContactLayerControl, LayerMask _contactCaptureLayers)
	{
		if (!IsStage008TissueTraceTarget_Func(_propClass, null))
		{
			return;
		}

		List<RuntimeTraceFieldData> fieldList = BuildStage008TissueFieldList_Func(_propClass, _propClass != null ? _propClass.GetRigid : null, "setColliderPhase", "Applied", _source,
			Field_Func("actionType", _actionType),
			Field_Func("controlType", _controlType),
			Field_Func("triggerControlType", _triggerControlType),
			Field_Func("useContactLayerControl", _useContactLayerControl),
			Field_Func("configuredContactCaptureLayers", _contactCaptureLayers.value));
		// Logs the configured contact layers from the caller beside the collider's live
		// contactCaptureLayers in the snapshot, so the two can be compared.
		AddColliderSnapshotField_Func(fieldList, "targetCollider", _collider);
		RecordStage008TissueWithGroups_Func(RuntimeTraceLogKind.State, "Stage008Tissue.SetCollider",
			"Stage 008 tissue fold collider state action was applied.", fieldList.ToArray());
	}

	public static void RecordStage008TissueCollisionHostCondition_Func(ConditionCompo_CheckCollisionHostKey_Script _source,
		Prop_Script _propClass, Collider2D _otherCollider, IModuleHost _otherHost, string _expectedHostKey,
		string _receivedHostKey, bool _result, string _directReceivedHostKey = null, bool _usedCurrentContactFallback = false,
		int _currentContactCandidateCount = 0, string _contactFallbackMode = null, int _connectedContactCandidateCount = 0)
	{
		if (!IsStage008TissueTraceTarget_Func(_propClass, null))
		{
			return;
		}

		// If no separate direct key is given, directReceivedHostKey repeats receivedHostKey.
		List<RuntimeTraceFieldData> fieldList = BuildStage008TissueFieldList_Func(_propClass, _propClass != null ? _propClass.GetRigid : null, "conditionPhase", "CheckCollisionHostKey", _source,
			Field_Func("expectedHostKey", _expectedHostKey),
			Field_Func("directReceivedHostKey", _directReceivedHostKey ?? _receivedHostKey),
			Field_Func("receivedHostKey", _receivedHostKey),
			Field_Func("usedCurrentContactFallback", _usedCurrentContactFallback),
			Field_Func("currentContactCandidateCount", _currentContactCandidateCount),
			Field_Func("contactFallbackMode", _contactFallbackMode ?? string.Empty),
			Field_Func("connectedContactCandidateCount", _connectedContactCandidateCount),
			Field_Func("condition.result", _result));
		AddHostField_Func(fieldList, "otherHost", _otherHost);
		AddColliderSnapshotField_Func(fieldList, "otherCollider", _otherCollider);
		// A false condition result is a warning, a true one is State.
		RecordStage008TissueWithGroups_Func(_result ? RuntimeTraceLogKind.State : RuntimeTraceLogKind.Warning, "Stage008Tissue.CollisionHostCondition",
			"Stage 008 tissue ground collision host condition was evaluated.", fieldList.ToArray());
	}

	/// <summary>
	/// Same four action types as RecordPropAction_Func; others are filtered out.
	/// </summary>
	private static bool ShouldRecordStage008TissueAction_Func(EventDriven.ActionType _actionType)
	{
		return _actionType == EventDriven.ActionType.MouseDown
			|| _actionType == EventDriven.ActionType.DragBegin
			|| _actionType == EventDriven.ActionType.DragEnd
			|| _actionType == EventDriven.ActionType.MouseUp;
	}

	/// <summary>
	/// Tries the prop key, then the object name, then the full path. A rigidbody with an owning
	/// prop is judged only by that prop; otherwise its own name is checked.
	/// </summary>
	private static bool IsStage008TissueTraceTarget_Func(Prop_Script _propClass, Rigidbody2D _rigid)
	{
		if (_propClass != null)
		{
			if (string.Equals(_propClass.GetPropKey, Stage008TissuePropKey, StringComparison.Ordinal))
			{
				return true;
			}

			if (_propClass.gameObject != null && IsStage008TissuePathOrName_Func(_propClass.gameObject.name))
			{
				return true;
			}

			if (IsStage008TissuePathOrName_Func(GetTracePath_Func(_propClass)))
			{
				return true;
			}
		}

		if (_rigid != null)
		{
			Prop_Script ownerPropClass = _rigid.GetComponentInParent<Prop_Script>();
			if (ownerPropClass != null)
			{
				// The recursive call passes a null rigid, so it ends after the prop checks.
				return IsStage008TissueTraceTarget_Func(ownerPropClass, null);
			}

			if (_rigid.gameObject != null && IsStage008TissuePathOrName_Func(_rigid.gameObject.name))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Matches in the order below. "Tissue" and "Tissue(Clone)" match by exact value or prefix, and
	/// "Stage/Tissue_A" matches through the "/Tissue" substring. "MyTissue" matches none of them,
	/// and "tissue" fails because every comparison is ordinal.
	/// </summary>
	private static bool IsStage008TissuePathOrName_Func(string _value)
	{
		if (string.IsNullOrEmpty(_value))
		{
			return false;
		}

		if (string.Equals(_value, Stage008TissuePropKey, StringComparison.Ordinal))
		{
			return true;
		}

		if (_value.StartsWith("Tissue(", StringComparison.Ordinal))
		{
			return true;
		}

		return 0 <= _value.IndexOf("/Tissue", StringComparison.Ordinal);
	}

	/// <summary>
	/// Resolution order is fixed: the source's parent prop, then the self host, then the other
	/// host, then the other collider's parent prop. The first tissue match wins, and null means no
	/// match.
	/// </summary>
	private static Prop_Script ResolveStage008TissueProp_Func(Component _source, IModuleHost _selfHost, IModuleHost _otherHost, Collider2D _otherCollider)
	{
		Prop_Script sourceProp = _source != null ? _source.GetComponentInParent<Prop_Script>() : null;
		if (IsStage008TissueTraceTarget_Func(sourceProp, null))
		{
			return sourceProp;
		}

		Prop_Script selfProp = _selfHost as Prop_Script;
		if (IsStage008TissueTraceTarget_Func(selfProp, null))
		{
			return selfProp;
		}

		Prop_Script otherProp = _otherHost as Prop_Script;
		if (IsStage008TissueTraceTarget_Func(otherProp, null))
		{
			return otherProp;
		}

		if (_otherCollider != null)
		{
			Prop_Script colliderProp = _otherCollider.GetComponentInParent<Prop_Script>();
			if (IsStage008TissueTraceTarget_Func(colliderProp, null))
			{
				return colliderProp;
			}
		}

		return null;
	}

	private static List<RuntimeTraceFieldData> BuildStage008TissueFieldList_Func(Prop_Script _propClass, Rigidbody2D _rigid,
		string _phaseKey, string _phaseValue, Component _source, params RuntimeTraceFieldData[] _extraFieldArr)
	{
		// Starts from the base list, so the four tissue fields come after the caller's extras.
		List<RuntimeTraceFieldData> fieldList = BuildBaseFieldList_Func(_propClass, _rigid, _phaseKey, _phaseValue, _extraFieldArr);
		fieldList.Add(Field_Func(Stage008TissueFieldKey.IssueId, Stage008TissueIssueId));
		fieldList.Add(Field_Func(Stage008TissueFieldKey.SourcePath, GetTracePath_Func(_source)));
		fieldList.Add(Field_Func(Stage008TissueFieldKey.SourceType, _source != null ? _source.GetType().Name : string.Empty));
		fieldList.Add(Field_Func(Stage008TissueFieldKey.SceneName, GetSceneName_Func(_source, _propClass)));
		return fieldList;
	}

	/// <summary>
	/// Uses the source's scene, else the prop's scene, else empty.
	/// </summary>
	private static string GetSceneName_Func(Component _source, Prop_Script _propClass)
	{
		if (_source != null && _source.gameObject != null)
		{
			return _source.gameObject.scene.name;
		}

		if (_propClass != null && _propClass.gameObject != null)
		{
			return _propClass.gameObject.scene.name;
		}

		return string.Empty;
	}

	/// <summary>
	/// Always writes hasHost, then type, key and path only for a non-null host; a host without a
	/// transform gets an empty path.
	/// </summary>
	private static void AddHostField_Func(List<RuntimeTraceFieldData> _fieldList, string _prefix, IModuleHost _host)
	{
		_fieldList.Add(Field_Func(_prefix + ".hasHost", _host != null));
		if (_host == null)
		{
			return;
		}

		_fieldList.Add(Field_Func(_prefix + ".type", _host.GetType().Name));
		_fieldList.Add(Field_Func(_prefix + ".key", _host.GetKey));
		_fieldList.Add(Field_Func(_prefix + ".path", _host.GetTrf != null ? Evmeno_Library.GetPath_Func(_host.GetTrf) : string.Empty));
	}

	/// <summary>
	/// Writes hasCollider first, then a full snapshot only for a non-null collider. The layer masks
	/// are logged as raw integer values.
	/// </summary>
	private static void AddColliderSnapshotField_Func(List<RuntimeTraceFieldData> _fieldList, string _prefix, Collider2D _collider)
	{
		_fieldList.Add(Field_Func(_prefix + ".hasCollider", _collider != null));
		if (_collider == null)
		{
			return;
		}

		Bounds bounds = _collider.bounds;
		_fieldList.Add(Field_Func(_prefix + ".path", GetTracePath_Func(_collider)));
		_fieldList.Add(Field_Func(_prefix + ".type", _collider.GetType().Name));
		_fieldList.Add(Field_Func(_prefix + ".enabled", _collider.enabled));
		_fieldList.Add(Field_Func(_prefix + ".isTrigger", _collider.isTrigger));
		_fieldList.Add(Field_Func(_prefix + ".layer.id", _collider.gameObject.layer));
		_fieldList.Add(Field_Func(_prefix + ".layer.name", LayerMask.LayerToName(_collider.gameObject.layer)));
		_fieldList.Add(Field_Func(_prefix + ".contactCaptureLayers", _collider.contactCaptureLayers.value));
		_fieldList.Add(Field_Func(_prefix + ".excludeLayers", _collider.excludeLayers.value));
		_fieldList.Add(Field_Func(_prefix + ".forceSendLayers", _collider.forceSendLayers.value));
		_fieldList.Add(Field_Func(_prefix + ".forceReceiveLayers", _collider.forceReceiveLayers.value));
		_fieldList.Add(Field_Func(_prefix + ".bounds.size.x", bounds.size.x));
		_fieldList.Add(Field_Func(_prefix + ".bounds.size.y", bounds.size.y));
		_fieldList.Add(Field_Func(_prefix + ".bounds.area", bounds.size.x * bounds.size.y));

		// Box-specific size and edge radius are added only for BoxCollider2D, so other collider
		// types have fewer fields.
		BoxCollider2D boxCollider = _collider as BoxCollider2D;
		if (boxCollider != null)
		{
			_fieldList.Add(Field_Func(_prefix + ".box.size.x", boxCollider.size.x));
			_fieldList.Add(Field_Func(_prefix + ".box.size.y", boxCollider.size.y));
			_fieldList.Add(Field_Func(_prefix + ".box.edgeRadius", boxCollider.edgeRadius));
		}
	}

	/// <summary>
	/// Tissue records go only to the tissue group; exceptions from the trace core are discarded
	/// here as in the other wrappers.
	/// </summary>
	private static void RecordStage008TissueWithGroups_Func(RuntimeTraceLogKind _logKind, string _eventName, string _message, params RuntimeTraceFieldData[] _fieldArr)
	{
		try
		{
			RuntimeTraceCore.RecordWithGroups_Func(_logKind, EventPrefix + _eventName, stage008TissueGroupArr, _message,
				RuntimeTraceSink.TraceStore, _fieldArr);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Field key names shared by the tissue field builder; only IssueId, SourcePath, SourceType and
	/// SceneName are read in this class.
	/// </summary>
	private static class Stage008TissueFieldKey
	{
		public const string IssueId = "issueId";
		public const string SourcePath = "sourcePath";
		public const string SourceType = "sourceType";
		public const string SceneName = "sceneName";
		public const string ActionType = "actionType";
		public const string Decision = "decision";
		public const string Reason = "reason";
		public const string TriggerKey = "triggerKey";
		public const string TriggerType = "triggerType";
		public const string SendType = "sendType";
		public const string ResolvedKey = "resolvedKey";
		public const string ConditionResult = "condition.result";
	}
}
