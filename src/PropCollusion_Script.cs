/*
 * Relays 2D physics contacts on its GameObject to a module host. Each of collision enter, stay and
 * exit and trigger enter and exit has its own enable flag. Enter paths can be throttled per
 * collider by a re-enter window, while collision stay forwards at most one enter per collider
 * until that collider enters or exits again. Depending on isCallToCharWithCol, contacts go to the
 * host's own handlers or are wrapped in DynamicData under dyDataKey, with a suppression rule for
 * the Back key. Collision enter and exit also reach a Prop_Script host's auto stand-up hooks.
 */
using Evmeno;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prop Module Collusion: Physical collider contact notifications.
/// </summary>
public class PropCollusion_Script : Sirenix.OdinInspector.SerializedMonoBehaviour
{
    [UnityEngine.SerializeField] private Evmeno.CatchInterface.CatchInterface<IModuleHost> iCatchInterface;
    [UnityEngine.SerializeField]
    private bool isOnCollisionEnter = true;
    [UnityEngine.SerializeField] private bool isOnCollisionStay;
    [UnityEngine.SerializeField] private UnityEngine.LayerMask collisionStaySelfIgnoreLayerMask = (UnityEngine.LayerMask)0;
    [UnityEngine.SerializeField] private bool isOnCollisionExit = true;
    [UnityEngine.SerializeField] private bool isOnTriggerEnter = true;
    [UnityEngine.SerializeField] private bool isOnTriggerExit = true;
    [UnityEngine.SerializeField] private IModuleHost iModuleHost;
    [UnityEngine.SerializeField] private bool isCallToCharWithCol;
    [UnityEngine.SerializeField] private string dyDataKey;
    /// <summary>
    /// The CatchInterface reference wins; the directly serialized iModuleHost is used only when
    /// that Get returns null.
    /// </summary>
    public IModuleHost GetModuleHost => iCatchInterface.Get ?? iModuleHost;
    [UnityEngine.SerializeField] private bool isIgnoreReenter;
    /// <summary>
    /// Length of the per-collider re-enter window. Min(0) keeps it non-negative in the inspector,
    /// and 0 never blocks because now &lt; now + 0 is false.
    /// </summary>
    [UnityEngine.SerializeField, UnityEngine.Min(0f)] private float ignoreReenterSeconds = 0.25f;
    /// <summary>
    /// When non-empty, only these colliders are throttled; when empty, every collider is.
    /// </summary>
    [UnityEngine.SerializeField] private List<UnityEngine.Collider2D> ignoreTargetColliderList = new List<UnityEngine.Collider2D>();

    /// <summary>
    /// Maps a collider instance ID to the Time.time before which a new enter is ignored; entries
    /// are overwritten and never removed.
    /// </summary>
    private readonly Dictionary<int, float> colliderIdToNextAllowedTime = new Dictionary<int, float>(32);
    /// <summary>
    /// Instance IDs of colliders whose stay has already been forwarded; an ID is cleared when that
    /// collider enters or exits.
    /// </summary>
    private readonly HashSet<int> collisionStaySendColliderIdSet = new HashSet<int>(32);

    /// <summary>
    /// 캐릭터 콜리젼으로 부터 호출됨
    /// </summary>
    public void OnCollisionEnter2D(Collision2D _col)
    {
        // Clearing first lets a later stay from this collider be forwarded again, even if this
        // enter is disabled or throttled below.
        ResetCollisionStaySend_Func(_col);
        (this.GetModuleHost as Prop_Script)?.OnPhysicalContactEnterForAutoStandUp_Func(_col);
        if (!isOnCollisionEnter)
        {
            RedBallPropPhysicsTrace.RecordCollision_Func("EnterDisabled", this, this.GetModuleHost, _col, isBlocked: true);
            return;
        }
        bool shouldIgnoreReenter = ShouldIgnoreReenter_Func(_col);
        RedBallPropPhysicsTrace.RecordCollision_Func("Enter", this, this.GetModuleHost, _col, shouldIgnoreReenter);
        if (shouldIgnoreReenter)
        {
            return;
        }
        OnCollisionEnter_Func(_col);
    }

    /// <summary>
    /// 캐릭터 콜리젼으로 부터 호출됨. 정지 주인공은 마지막 몸체/키 충돌이 모서리 침투로 한 번만 잡힐 수 있어 머문 상태도 재시도한다.
    /// </summary>
    private void OnCollisionStay2D(Collision2D _col)
    {
        if (!isOnCollisionStay)
        {
            return;
        }

        if (_col == null)
        {
            return;
        }

        if (IsCollisionStaySelfLayerIgnored_Func())
        {
            RedBallPropPhysicsTrace.RecordCollision_Func("StaySelfLayerIgnored", this, this.GetModuleHost, _col, isBlocked: true);
            return;
        }

        Collider2D otherCollider = _col.collider;
        if (otherCollider != null)
        {
            int colliderId = otherCollider.GetInstanceID();
            if (collisionStaySendColliderIdSet.Contains(colliderId))
            {
                return;
            }
            collisionStaySendColliderIdSet.Add(colliderId);
        }

        RedBallPropPhysicsTrace.RecordCollision_Func("Stay", this, this.GetModuleHost, _col, isBlocked: false);
        OnCollisionEnter_Func(_col);
    }

    public void OnTriggerEnter2D(Collider2D _col)
    {
        // Unlike collision enter, trigger enter records no trace and makes no auto stand-up call,
        // and the disabled case returns silently.
        if (!isOnTriggerEnter)
        {
            return;
        }

        if (ShouldIgnoreReenter_Func(_col))
        {
            return;
        }

        if (isCallToCharWithCol == false)
        {
            // 캐릭터에게 바로 호출
            GetModuleHost.OnTriggerEnter2D_Func(_col);
            return;
        }

        if (ShouldSuppressOutgoingTransitionDyData_Func())
        {
            return;
        }

        // 동적 데이터로 감싸서 전달.
        Evmeno.DynamicData.DynamicData dyData = Evmeno.DynamicData.DynamicData.Get(dyDataKey);
        dyData.SetValue_Func(_col);
        GetModuleHost.OnSendDyData_Func(dyData);
    }

    /// <summary>
    /// 캐릭터 콜리젼 탈출시
    /// </summary>
    private void OnCollisionExit2D(Collision2D other)
    {
        // The stay reset and the auto stand-up notification come before the enable check, so both
        // still happen when exit forwarding is off.
        ResetCollisionStaySend_Func(other);
        (this.GetModuleHost as Prop_Script)?.OnPhysicalContactExitForAutoStandUp_Func(other);
        if (!isOnCollisionExit)
        {
            RedBallPropPhysicsTrace.RecordCollision_Func("ExitDisabled", this, this.GetModuleHost, other, isBlocked: true);
            return;
        }
        RedBallPropPhysicsTrace.RecordCollision_Func("Exit", this, this.GetModuleHost, other, isBlocked: false);
        GetModuleHost.OnCollisionExit2D_Func(other);
    }

    /// <summary>
    /// 트리거를 탈출했을때
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (!isOnTriggerExit)
        {
            return;
        }

        // Only an exiting collider whose object carries an IModuleHost is reported, with that host
        // as the other party and a null key.
        if (!other.TryGetComponent(out IModuleHost iModuleHost))
        {
            return;
        }

        GetModuleHost.OnTriggerExit_Func(iModuleHost, null);
    }

    /// <summary>
    /// 콜리젼 재진입 무시 여부를 판단합니다.
    /// - 대상 컬라이더가 설정된 경우 해당 대상만 체크
    /// - 최근 처리한 시간(ignoreReenterSeconds) 내면 무시
    /// </summary>
    private bool ShouldIgnoreReenter_Func(Collision2D _col)
    {
        if (_col == null)
        {
            return false;
        }

        return ShouldIgnoreReenter_Func(_col.collider);
    }

    /// <summary>
    /// Collider2D 기준으로 재진입 무시 여부를 판단합니다.
    /// - 대상 컬라이더가 설정된 경우 해당 대상만 체크
    /// - 최근 처리한 시간(ignoreReenterSeconds) 내면 무시
    /// </summary>
    private bool ShouldIgnoreReenter_Func(Collider2D _col)
    {
        if (isIgnoreReenter == false)
        {
            return false;
        }

        if (_col == null)
        {
            return false;
        }

        // Example: with the list holding colliders A and B, a contact from C returns false here
        // and is never throttled.
        if (ignoreTargetColliderList.IsHave_Func() && !ignoreTargetColliderList.Contains(_col))
        {
            return false;
        }

        int currentCollidrInstanceID = _col.GetInstanceID();
        // Example: with a 0.25 s window, an enter at 3.00 stores 3.25. Another at 3.10 is ignored
        // and does not extend the window, and one at 3.30 passes and stores 3.55.
        float now = Time.time;
        if (colliderIdToNextAllowedTime.TryGetValue(currentCollidrInstanceID, out float nextAllowedTime) == true)
        {
            if (now < nextAllowedTime)
            {
                return true;
            }
        }

        colliderIdToNextAllowedTime[currentCollidrInstanceID] = now + ignoreReenterSeconds;
        return false;
    }

    private void OnCollisionEnter_Func(Collision2D _col)
    {
        if (isCallToCharWithCol == false)
        {
            // 캐릭터에게 바로 호출
            GetModuleHost.OnCollisionEnter2D_Func(_col);
            return;
        }

        // Checked after the direct-call branch, so hosts called directly are never suppressed; the
        // same check guards trigger enter.
        if (ShouldSuppressOutgoingTransitionDyData_Func())
        {
            return;
        }

        // 동적 데이터로 감싸서 전달.
        Evmeno.DynamicData.DynamicData dyData = Evmeno.DynamicData.DynamicData.Get(dyDataKey);
        dyData.SetValue_Func(_col);
        GetModuleHost.OnSendDyData_Func(dyData);
    }

    /// <summary>
    /// 이동 트리거 진행 중에는 일반 CloseDoor.Back DynamicData를 보내지 않고 오프닝 경계 Stage 알림만 사용합니다.
    /// 오프닝 재열림 없는 다음 문만 Back을 계속 보냅니다.
    /// </summary>
    private bool ShouldSuppressOutgoingTransitionDyData_Func()
    {
        if (isCallToCharWithCol == false)
        {
            return false;
        }

        if (dyDataKey.IsCompare_Func("Back") == false)
        {
            return false;
        }

        Prop_Script propClass = this.GetModuleHost as Prop_Script;
        // A host that is not a Prop_Script is never suppressed; otherwise the ingame system
        // decides whether this prop is in an outgoing transition.
        return propClass != null && IngameSystem_Manager.Instance.IsOutgoingTransitionProp_Func(propClass);
    }

    /// <summary>
    /// Stay에서 스스로의 배치 레이어를 무시하는 경계 콜라이더입니다. 오브젝트의 Rigidbody/각도 판정은 바꾸지 않습니다.
    /// </summary>
    private bool IsCollisionStaySelfLayerIgnored_Func()
    {
        if (collisionStaySelfIgnoreLayerMask.value == 0)
        {
            return false;
        }

        // Uses the host's transform when one is available, else this component's own; the test is
        // on the owner's layer, not the contact's.
        Transform owner = GetModuleHost?.GetTrf ?? transform;
        if (owner == null)
        {
            return false;
        }

        // Example: an owner on layer 8 gives the bit 1 << 8 = 256, so a mask that includes 256
        // ignores the stay.
        return (collisionStaySelfIgnoreLayerMask.value & (1 << owner.gameObject.layer)) != 0;
    }

    private void ResetCollisionStaySend_Func(Collision2D _col)
    {
        if (_col?.collider == null)
        {
            return;
        }

        collisionStaySendColliderIdSet.Remove(_col.collider.GetInstanceID());
    }
}
