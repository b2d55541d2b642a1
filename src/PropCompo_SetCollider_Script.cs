/*
 * On each handled action, applies up to three independent collider settings, each skipped when its
 * switch is None or off, then reports the full configuration to a trace recorder.
 */
using UnityEngine;

/// <summary>
/// Switches a collider on or off, makes it a trigger or a solid collider, and may set the layers
/// whose contacts it captures.
/// </summary>
[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class PropCompo_SetCollider_Script : ActionModule_Script
{
    public const string Str = "콜라이더 설정";

    /// <summary>
    /// None leaves enabled untouched; Enable writes true, Disable writes false.
    /// </summary>
    public enum ControlType
    {
        None = 0,
        Enable = 10,
        Disable = 20,
    }

    /// <summary>
    /// None keeps isTrigger; Trigger writes true, Collision writes false.
    /// </summary>
    public enum TriggerControlType
    {
        None = 0,
        Trigger = 10,
        Collision = 20,
    }

    [SerializeField] private Collider2D targetCollider;
    [SerializeField] private ControlType controlType;
    [SerializeField] private TriggerControlType triggerControlType;
    [SerializeField] private bool useContactLayerControl;
    /// <summary>
    /// Written only when useContactLayerControl is on; with it off, this mask has no effect.
    /// </summary>
    [SerializeField] private LayerMask contactCaptureLayers;

    public override PropComponentType GetComponentType => PropComponentType.SetCollider;
    public override string GetCatchName => Str;

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        if (controlType != ControlType.None)
        {
            targetCollider.enabled = controlType == ControlType.Enable;
        }
        if (triggerControlType != TriggerControlType.None)
        {
            targetCollider.isTrigger = triggerControlType == TriggerControlType.Trigger;
        }
        if (useContactLayerControl)
        {
            targetCollider.contactCaptureLayers = contactCaptureLayers;
        }

        // The settings go as enum names and the raw mask, whether or not each was applied.
        RedBallPropPhysicsTrace.RecordStage008TissueSetCollider_Func(
            this,
            propClass,
            _actionType,
            targetCollider,
            controlType.ToString(),
            triggerControlType.ToString(),
            useContactLayerControl,
            contactCaptureLayers);
    }
}
