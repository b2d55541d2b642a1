/*
 * Decides whether the prop is touching an allowed surface. OnCondition_Func stores the other
 * collider and its host key from an OnCollisionEnter2D payload. IsLogicallyTrue_Func tests them
 * against checkHostKey, checkHostKeyArr and checkLayerMask, and on failure scans colliders
 * touching the prop's own collider. The outcome is compared with shouldMatch and sent to
 * RedBallPropPhysicsTrace. All stored state is then cleared, so a received collision serves one
 * evaluation.
 */
using System.Collections.Generic;
using EventDriven;
using Evmeno;
using Evmeno.DynamicData;
using UnityEngine;

/// <summary>
/// 현재 충돌 중인 표면의 호스트키를 확인하고, 지정한 표면에 서 있는지 판별한다.
/// </summary>
[AddComponentMenu("빨간공/조건모듈/충돌 호스트키 확인?")]
public class ConditionCompo_CheckCollisionHostKey_Script : ConditionModule_Script
{
    public const string Str = "충돌 호스트키 확인?";

    /// <summary>
    /// Initial capacity of contactColliderList, which is reused across scans instead of being
    /// allocated per check.
    /// </summary>
    private const int ContactScanDefaultCapacity = 16;

    [SerializeField] private string checkHostKey = default;
    [SerializeField] private string[] checkHostKeyArr = default;
    /// <summary>
    /// Accepts a surface by layer when neither the key nor the host matches; the default of 0
    /// accepts no layer.
    /// </summary>
    [SerializeField] private LayerMask checkLayerMask = 0;
    /// <summary>
    /// When false, the condition inverts: it is true only if no allowed surface is found.
    /// </summary>
    [SerializeField] private bool shouldMatch = true;
    /// <summary>
    /// Turns the fallback scan of current contacts in IsLogicallyTrue_Func on or off.
    /// </summary>
    [SerializeField] private bool isCheckCurrentContact = true;

    /// <summary>
    /// Per-collision state written by OnCondition_Func and IsLogicallyTrue_Func;
    /// ClearReceivedData_Func resets all of it.
    /// </summary>
    private string currentReceivedHostKey = string.Empty;
    private string currentReceivedColliderPath = string.Empty;
    private string currentResolvedHostKey = string.Empty;
    private string currentContactFallbackMode = string.Empty;
    private int currentContactCandidateCount;
    private int currentConnectedContactCandidateCount;
    private Collider2D lastOtherCollider;
    private IModuleHost lastOtherHost;
    /// <summary>
    /// The resolved fields hold whatever finally matched, which may be a touching collider rather
    /// than the one from the collision event; they feed the trace call.
    /// </summary>
    private Collider2D resolvedOtherCollider;
    private IModuleHost resolvedOtherHost;
    private bool currentUsedContactFallback;
    private readonly List<Collider2D> contactColliderList = new List<Collider2D>(ContactScanDefaultCapacity);

    #region 전역 변수 모음
    public override CompoConditionType GetConditionType => CompoConditionType.CheckCollisionHostKey;
    public override string GetCatchName => Str;
    #endregion

    /// <summary>
    /// 활성화 시점의 이전 충돌 호스트키를 제거한다.
    /// </summary>
    public override void Activate_Func()
    {
        base.Activate_Func();
        this.ClearReceivedData_Func();
    }

    /// <summary>
    /// 충돌 인터럽트에서 충돌 대상의 호스트키를 저장한다.
    /// </summary>
    public override void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        // Clears first, so an ignored or malformed payload leaves no earlier collision behind.
        this.ClearReceivedData_Func();

        if (_dyData == null)
        {
            return;
        }

        // Only payloads keyed "OnCollisionEnter2D" are read; any other action leaves the state
        // cleared.
        if (Evmeno_Library.IsCompare_Func(_dyData.dataKey, "OnCollisionEnter2D") == false)
        {
            return;
        }

        if (!TryGetCollision_Func(_dyData, out var _collision2D)
            || _collision2D == null
            || _collision2D.collider == null)
        {
            return;
        }

        this.lastOtherCollider = _collision2D.collider;
        this.currentReceivedColliderPath = Evmeno_Library.GetPath_Func(this.lastOtherCollider.transform);
        // The host and key are resolved from the other collider and copied into the resolved
        // fields, so the trace reports the event collider when no fallback is taken.
        PropKeySender_Script.TryResolve_Func(this.lastOtherCollider, out this.lastOtherHost, out this.currentReceivedHostKey, true);
        this.currentResolvedHostKey = this.currentReceivedHostKey;
        this.resolvedOtherCollider = this.lastOtherCollider;
        this.resolvedOtherHost = this.lastOtherHost;
    }

    /// <summary>
    /// 기다리던 충돌 호스트키와 일치하는지 확인한다.
    /// </summary>
    public override bool IsLogicallyTrue_Func()
    {
        // Kept before the key fields are overwritten, so the trace can show both the received key
        // and the surface key that matched.
        var _receivedHostKey = this.currentReceivedHostKey;
        // With nothing received, as after Activate_Func or a previous evaluation, the inputs are
        // null or empty, so this test fails and only the contact scan can still succeed.
        var _isAllowedSurface = this.IsAllowedSurface_Func(
            this.lastOtherCollider,
            this.lastOtherHost,
            this.currentReceivedHostKey,
            out var _resolvedSurfaceKey);
        this.currentResolvedHostKey = _resolvedSurfaceKey;

        if (_isAllowedSurface == false)
        {
            // If the collision itself does not qualify, the first allowed surface touching the
            // prop's collider is used instead, and the trace is marked "SelfContact".
            var _hasMatchedContact = this.TryResolveCurrentContactSurface_Func(
                out var _contactCollider,
                out var _contactHost,
                out var _contactHostKey,
                out this.currentContactCandidateCount);

            if (_hasMatchedContact)
            {
                this.currentUsedContactFallback = true;
                this.currentContactFallbackMode = "SelfContact";
                this.resolvedOtherCollider = _contactCollider;
                this.resolvedOtherHost = _contactHost;
                this.currentResolvedHostKey = _contactHostKey;
                _isAllowedSurface = true;
            }
        }

        // With shouldMatch false, finding an allowed surface gives false and finding none gives
        // true.
        var _isLogicallyTrue = _isAllowedSurface == this.shouldMatch;

        RedBallPropPhysicsTrace.RecordStage008TissueCollisionHostCondition_Func(
            this,
            this.propClass,
            this.resolvedOtherCollider,
            this.resolvedOtherHost,
            this.checkHostKey,
            this.currentResolvedHostKey,
            _isLogicallyTrue,
            _receivedHostKey,
            this.currentUsedContactFallback,
            this.currentContactCandidateCount,
            this.currentContactFallbackMode,
            this.currentConnectedContactCandidateCount);

        // Because of this clear, a second call without a new collision can succeed only through
        // the contact scan.
        this.ClearReceivedData_Func();
        return _isLogicallyTrue;
    }

    /// <summary>
    /// 받은 충돌정보를 지운다.
    /// </summary>
    private void ClearReceivedData_Func()
    {
        this.currentReceivedHostKey = string.Empty;
        this.currentReceivedColliderPath = string.Empty;
        this.currentResolvedHostKey = string.Empty;
        this.currentContactCandidateCount = 0;
        this.currentConnectedContactCandidateCount = 0;
        this.currentUsedContactFallback = false;
        this.currentContactFallbackMode = string.Empty;
        this.lastOtherCollider = null;
        this.lastOtherHost = null;
        this.resolvedOtherCollider = null;
        this.resolvedOtherHost = null;
    }

    /// <summary>
    /// 자기 콜라이더에 현재 접촉 중인 대상 중에서 허용된 표면이 있는지 다시 확인한다.
    /// </summary>
    private bool TryResolveCurrentContactSurface_Func(out Collider2D _matchedCollider, out IModuleHost _matchedHost, out string _matchedSurfaceKey, out int _candidateCount)
    {
        _matchedCollider = null;
        _matchedHost = null;
        _matchedSurfaceKey = string.Empty;
        _candidateCount = 0;

        if (this.isCheckCurrentContact == false)
        {
            return false;
        }

        var _selfCollider = this.GetSelfCollider_Func();

        if (_selfCollider == null)
        {
            return false;
        }

        // The list is refilled on each scan; NoFilter accepts every contact, so layer filtering
        // happens later in IsAllowedSurface_Func.
        this.contactColliderList.Clear();
        var _contactFilter = new ContactFilter2D();
        _contactFilter.NoFilter();
        // GetContacts returns how many contacts it wrote; zero or fewer ends the scan.
        _candidateCount = _selfCollider.GetContacts(_contactFilter, this.contactColliderList);

        if (_candidateCount <= 0)
        {
            return false;
        }

        // Colliders under the prop's transform, or under the scene root when propClass is null,
        // are skipped so the prop's own parts never count as a surface.
        var _propRoot = this.propClass != null ? this.propClass.transform : this.transform.root;

        foreach (var _contactCollider in this.contactColliderList)
        {
            if (_contactCollider == null || _contactCollider == _selfCollider)
            {
                continue;
            }

            if (_propRoot != null && _contactCollider.transform.IsChildOf(_propRoot))
            {
                continue;
            }

            PropKeySender_Script.TryResolve_Func(_contactCollider, out var _contactHost, out var _contactHostKey, true);

            // The first allowed contact wins, in the order GetContacts returned them.
            if (this.IsAllowedSurface_Func(_contactCollider, _contactHost, _contactHostKey, out var _surfaceKey))
            {
                _matchedCollider = _contactCollider;
                _matchedHost = _contactHost;
                _matchedSurfaceKey = _surfaceKey;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Prefers the prop's own collider and falls back to the first Collider2D on this object or its
    /// parents.
    /// </summary>
    private Collider2D GetSelfCollider_Func()
    {
        var _selfCollider = this.propClass != null ? this.propClass.GetCollision2D : null;

        if (_selfCollider == null)
        {
            _selfCollider = this.GetComponentInParent<Collider2D>();
        }

        return _selfCollider;
    }

    /// <summary>
    /// 충돌 대상을 확인한다. 호스트키가 있으면 우선 쓰고, 없으면 감지 레이어를 표면키로 사용한다.
    /// </summary>
    private bool IsAllowedSurface_Func(Collider2D _collider, IModuleHost _host, string _hostKey, out string _surfaceKey)
    {
        // Checks in order the passed key, the host's own key, then the collider's layer;
        // _surfaceKey names whichever matched and stays empty on false.
        _surfaceKey = string.Empty;

        if (Evmeno_Library.IsNullOrWhiteSpace_Func(_hostKey) == false
            && this.IsAllowedHostKey_Func(_hostKey))
        {
            _surfaceKey = _hostKey;
            return true;
        }

        if (_host != null && this.IsAllowedHostKey_Func(_host.GetKey))
        {
            _surfaceKey = _host.GetKey;
            return true;
        }

        if (_collider == null)
        {
            return false;
        }

        var _layerID = _collider.gameObject.layer;

        // Bit test against the mask: layer 8 with a mask value of 256 (1 << 8) passes, and layer 9
        // fails.
        if (((this.checkLayerMask.value >> _layerID) & 1) == 0)
        {
            return false;
        }

        var _layerName = LayerMask.LayerToName(_layerID);
        // A layer surface gets a "Layer:" key with the layer name, or a "LayerID:" key with the
        // number when the layer has no name.
        _surfaceKey = Evmeno_Library.IsNullOrWhiteSpace_Func(_layerName) == false
            ? $"Layer:{_layerName}"
            : $"LayerID:{_layerID}";
        return true;
    }

    /// <summary>
    /// 허용 호스트키와 현재 충돌한 표면의 호스트키를 비교한다.
    /// </summary>
    private bool IsAllowedHostKey_Func(string _hostKey)
    {
        // A blank key never matches, even when checkHostKey is also blank.
        if (Evmeno_Library.IsNullOrWhiteSpace_Func(_hostKey))
        {
            return false;
        }

        if (Evmeno_Library.IsCompare_Func(this.checkHostKey, _hostKey))
        {
            return true;
        }

        if (this.checkHostKeyArr == null)
        {
            return false;
        }

        // Blank entries are skipped, so an empty slot cannot match.
        foreach (var _allowedHostKey in this.checkHostKeyArr)
        {
            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_allowedHostKey))
            {
                continue;
            }

            if (Evmeno_Library.IsCompare_Func(_allowedHostKey, _hostKey))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 허용 호스트키 배열에 실제 값이 하나라도 들어 있는지 확인한다.
    /// </summary>
    private bool IsAllowedHostKeyArrConfigured_Func()
    {
        if (this.checkHostKeyArr == null)
        {
            return false;
        }

        foreach (var _allowedHostKey in this.checkHostKeyArr)
        {
            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_allowedHostKey) == false)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 동적 값의 충돌 데이터를 가져온다.
    /// </summary>
    private static bool TryGetCollision_Func(DynamicData _dyData, out Collision2D _collision2D)
    {
        _collision2D = null;

        if (_dyData == null)
        {
            return false;
        }

        // Takes the first Collision2D value in the list; if that one is null, the search ends with
        // false instead of looking further.
        foreach (var _dyVal in _dyData.dyValueList)
        {
            if (_dyVal is DynamicValueCollision2D _collisionVal)
            {
                _collision2D = _collisionVal.value;
                return _collision2D != null;
            }
        }

        return false;
    }
}
