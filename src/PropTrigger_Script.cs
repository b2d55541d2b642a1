/*
 * Turns trigger contacts into enter and exit notifications between this trigger's module host and
 * the host of the contacting object. The other side is resolved through PropKeySender_Script, or
 * in SelfKey mode through any IModuleHost on the collider's object, even one without a key. The
 * key sent is this trigger's own key in SelfKey mode and the resolved key otherwise, and sendType
 * picks which host is told about the other. A collider that TryRemove_Func takes out of
 * catchedColList ends that event early.
 */
using Evmeno;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 트리거
/// </summary>
[AddComponentMenu("빨간공/트리거")]
public class PropTrigger_Script : Sirenix.OdinInspector.SerializedMonoBehaviour, ICheckKey
{
    public const string Str = "트리거";

    [UnityEngine.SerializeField] private TriggerType triggerType = TriggerType.SelfKey;
    [UnityEngine.SerializeField] private SendType sendType = SendType.SendingSelf;
    [UnityEngine.SerializeField] private IModuleHost iModuleHost;
    [UnityEngine.SerializeField] private string triggerKey;
    public string GetTriggerKey => triggerKey;
    string ICheckKey.GetCheckKey => triggerKey;
    /// <summary>
    /// Each listed collider that TryRemove_Func takes out ends the event early, on enter or on
    /// exit.
    /// </summary>
    [UnityEngine.SerializeField] private List<Collider2D> catchedColList;
    /// <summary>
    /// Set on a resolved enter and cleared on the matching exit. Only one collider is remembered,
    /// so a second collider's enter replaces it.
    /// </summary>
    private Collider2D collided;

    [UnityEngine.SerializeField] private Prop_Script propClass;

    public void OnTriggerEnter2D(Collider2D _other)
    {
        if(collided == _other)
        {
            return;
        }
        if (catchedColList.TryRemove_Func(_other, true))
        {
            return;
        }

        if (TryResolveTriggerTarget_Func(_other, out IModuleHost _iModuleHost, out string _resolvedKey))
        {
            collided = _other;
            // Example: in SelfKey mode with triggerKey "A", a contact whose sender key is "B"
            // still sends "A"; in ColliderKey mode it sends "B".
            string sentKey = triggerType == TriggerType.SelfKey ? GetTriggerKey : _resolvedKey;
            RedBallPropPhysicsTrace.RecordStage008TissueTriggerDecision_Func(
                this,

                iModuleHost,
                _other,
                _iModuleHost,
                "Enter",
                "Send",
                "Resolved",
                triggerType.ToString(),

                sendType.ToString(),
                sentKey,
                true);
            // With sendType None, nothing is sent, yet the collider is still remembered and traced
            // as sent.
            if (sendType == SendType.SendingSelf)
            {
                iModuleHost.OnTriggerEnter_Func(_iModuleHost, sentKey);
            }
            else if(sendType == SendType.SendingOther)
            {
                _iModuleHost.OnTriggerEnter_Func(iModuleHost, sentKey);
            }
        }
        else
        {
            RedBallPropPhysicsTrace.RecordStage008TissueTriggerDecision_Func(
                this,

                iModuleHost,
                _other,
                null,
                "Enter",
                "Skip",
                "NoContactIdentityOrModuleHost",
                triggerType.ToString(),

                sendType.ToString(),
                string.Empty,
                false);
        }
    }

    public void OnTriggerExit2D(Collider2D _other)
    {
        if (catchedColList.TryRemove_Func(_other, true))
        {
            return;
        }

        // Exit sends the same key as enter: this trigger's own key for SelfKey, otherwise the resolved key.
        if (TryResolveTriggerTarget_Func(_other, out IModuleHost _iModuleHost, out string _resolvedKey))
        {
            string sentKey = triggerType == TriggerType.SelfKey ? GetTriggerKey : _resolvedKey;
            // Clears only when the exiting collider is the remembered one, so another collider's
            // exit leaves the repeat guard in place.
            if (collided == _other)
            {
                collided = null;
            }
            if (sendType == SendType.SendingSelf)
            {
                iModuleHost.OnTriggerExit_Func(_iModuleHost, sentKey);
            }
            else if(sendType == SendType.SendingOther)
            {
                _iModuleHost.OnTriggerExit_Func(iModuleHost, sentKey);
            }
        }
    }

    private bool TryResolveTriggerTarget_Func(Collider2D _other, out IModuleHost _iModuleHost, out string _resolvedKey)
    {
        if (PropKeySender_Script.TryResolve_Func(_other, out _iModuleHost, out _resolvedKey))
        {
            return true;
        }

        if (triggerType == TriggerType.SelfKey)
        {
            _resolvedKey = string.Empty;
            // With no key sender, SelfKey mode still accepts any IModuleHost and leaves the key
            // empty, because the trigger's own key is sent instead; ColliderKey mode fails here
            // since it would have no key.
            return _other != null
                && _other.gameObject.TryGetComponent_Func(out _iModuleHost, false, true)
                && _iModuleHost != null;
        }

        return false;
    }

    /// <summary>
    /// Ignores _actionType and leaves reading the host and key out of the dynamic data to
    /// PropDynamicDataContract.
    /// </summary>
    public static bool TryOnAction_Func(Transform _trf, EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData, out IModuleHost _iModuleHost, out string _key)
    {
        return PropDynamicDataContract.TryReadTriggerEnter_Func(_trf, _dyData, out _iModuleHost, out _key);
    }

    public enum TriggerType
    {
        None,
        SelfKey = 10,
        ColliderKey = 20,
    }
    public enum SendType
    {
        None,
        SendingSelf = 10,
        SendingOther = 20,
    }
}
