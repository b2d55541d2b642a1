/*
 * Controls a reward prop that stays locked until Unlock_Func runs and can then be pulled out.
 * InitLocked_Func resets pose, layers, sorting and physics, and clears the unlocked and extracted
 * flags on every copy of this component under the prop. Unlock_Func brings the prop forward with
 * colliders and input on but keeps it kinematic. A later MouseDown or DragBegin in OnAction_Func
 * makes it dynamic. Both flags are read across copies under the prop transform, so state set
 * through one copy gates the others; CacheRuntime_Func captures the pose, renderers and physics
 * once.
 */
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using Evmeno.InputSystem;
using EventDriven;
using UnityEngine;
using UnityEngine.Rendering;

[AddComponentMenu("빨간공/Stage/Hidden/H1 Oven Reward Prop")]
public class H1_OvenRewardProp_Script : MonoBehaviour, IModuleComponent, ICatch_C
{
    /// <summary>
    /// Upper bound for the unlocked z; GetUnlockedInputWorldZ_Func never returns a value above it.
    /// </summary>
    private const float MinUnlockedInputWorldZ = -6f;

    [SerializeField] private InputController_Script inputController;
    [SerializeField] private Prop_Script prop;
    [SerializeField] private int lockedSortingOrder = -30;
    [SerializeField] private int unlockedSortingOrder = 350;
    [SerializeField] private float unlockedInputWorldZ = MinUnlockedInputWorldZ;

    private Transform propTrf;
    private Vector3 spawnLocalPosition;
    private Quaternion spawnLocalRotation;
    private Vector3 spawnLocalScale;
    private SortingGroup[] sortingGroupArr;
    private Renderer[] rendererArr;
    private Collider2D[] colliderArr;
    private RigidbodyCache[] rigidbodyCacheArr;
    private TransformLayerCache[] layerCacheArr;
    private bool isCached;
    /// <summary>
    /// Both flags are also written onto sibling copies through the Mark functions, and the Has
    /// functions read them across all copies.
    /// </summary>
    private bool isUnlocked;
    private bool isExtracted;

    GameObject ICatch_C.GetObj => gameObject;
    public string GetCatchName => nameof(H1_OvenRewardProp_Script);

    public PropComponentType GetComponentType => PropComponentType.StateControl;
    public bool IsInputable => inputController != null && inputController.GetIsInputable;

    public void Init_Func(Prop_Script _propClass)
    {
        if (prop == null)
            prop = _propClass;

        CacheRuntime_Func();
    }

    public void Activate_Func()
    {
    }

    public void OnAction_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        // This gate runs before the action type is checked. Nothing happens unless some copy is
        // unlocked and none has been extracted, so after one extraction further presses are
        // ignored until the extracted flags are cleared.
        if (!HasUnlockedSibling_Func() || HasExtractedSibling_Func())
            return;

        switch (_actionType)
        {
            case ActionType.MouseDown:
            case ActionType.DragBegin:
                if (!IsInputable)
                    return;

                // Flagging every copy first makes later presses fail the gate above.
                isExtracted = true;
                MarkExtractedSibling_Func(true);
                SetColliderEnabled_Func(true);
                // Layer 12 is applied to the whole cached hierarchy; InitLocked_Func restores the
                // cached layers.
                SetLayer_Func(12);
                SetSorting_Func(unlockedSortingOrder);
                SetWorldZ_Func(GetUnlockedInputWorldZ_Func());
                // Dynamic physics starts only here; Unlock_Func leaves the body kinematic.
                SetExtractedPhysics_Func();
                SetInputable_Func(true);
                break;
        }
    }

    private bool HasExtractedSibling_Func()
    {
        CacheRuntime_Func();

        // With no propTrf, only this instance's own flag is consulted.
        if (propTrf == null)
            return isExtracted;

        // Includes inactive copies and, when it lies under propTrf, this one.
        var siblingArr = propTrf.GetComponentsInChildren<H1_OvenRewardProp_Script>(true);
        foreach (var sibling in siblingArr)
        {
            if (sibling != null && sibling.isExtracted)
                return true;
        }

        return false;
    }

    private bool HasUnlockedSibling_Func()
    {
        CacheRuntime_Func();

        if (propTrf == null)
            return isUnlocked;

        var siblingArr = propTrf.GetComponentsInChildren<H1_OvenRewardProp_Script>(true);
        foreach (var sibling in siblingArr)
        {
            if (sibling != null && sibling.isUnlocked)
                return true;
        }

        return false;
    }

    private void MarkExtractedSibling_Func(bool _isExtracted)
    {
        if (propTrf == null)
            return;

        var siblingArr = propTrf.GetComponentsInChildren<H1_OvenRewardProp_Script>(true);
        foreach (var sibling in siblingArr)
        {
            if (sibling != null)
                sibling.isExtracted = _isExtracted;
        }
    }

    private void MarkUnlockedSibling_Func(bool _isUnlocked)
    {
        if (propTrf == null)
            return;

        var siblingArr = propTrf.GetComponentsInChildren<H1_OvenRewardProp_Script>(true);
        foreach (var sibling in siblingArr)
        {
            if (sibling != null)
                sibling.isUnlocked = _isUnlocked;
        }
    }

    public void Deactivate_Func(bool _isInit = false)
    {
    }

    private void LateUpdate()
    {
        // Only this instance's own flag is read here, not the siblings'. While it is set, sorting
        // and z are reapplied each frame, also after extraction.
        if (!isUnlocked)
            return;

        SetSorting_Func(unlockedSortingOrder);
        SetWorldZ_Func(GetUnlockedInputWorldZ_Func());
    }

    /// <summary>
    /// Clearing isCached makes the next CacheRuntime_Func rebuild from the new prop, recapturing
    /// the spawn pose and gravity scales from their current values.
    /// </summary>
    public void ConfigureRuntime_Func(InputController_Script _inputController, Prop_Script _prop)
    {
        inputController = _inputController;
        prop = _prop;
        isCached = false;
    }

    public void InitLocked_Func()
    {
        CacheRuntime_Func();
        // Flags are cleared locally and on every copy, and input is switched off, so OnAction_Func
        // rejects presses from here on.
        isUnlocked = false;
        isExtracted = false;
        MarkExtractedSibling_Func(false);
        MarkUnlockedSibling_Func(false);
        SetInputable_Func(false);
        // Pose, layers, sorting and physics return to their cached or locked values. Colliders off
        // and kinematic zero-gravity bodies keep the locked prop still and untouchable.
        ResetPose_Func();
        RestoreLayer_Func();
        SetSorting_Func(lockedSortingOrder);
        SetStablePhysics_Func();
        SetColliderEnabled_Func(false);
        SetVisible_Func(true);
    }

    public void Unlock_Func()
    {
        CacheRuntime_Func();
        isUnlocked = true;
        // isExtracted is cleared on this instance only; copies still flagged extracted keep
        // OnAction_Func's gate closed.
        isExtracted = false;
        MarkUnlockedSibling_Func(true);
        // The prop returns to its spawn pose and stays kinematic. It gets colliders, input and the
        // unlocked sorting and z, so it can now take the press that extracts it.
        ResetPose_Func();
        SetStablePhysics_Func();
        SetColliderEnabled_Func(true);
        SetVisible_Func(true);
        SetSorting_Func(unlockedSortingOrder);
        SetWorldZ_Func(GetUnlockedInputWorldZ_Func());
        SetInputable_Func(true);
    }
    private float GetUnlockedInputWorldZ_Func()
    {
        // Example: an unlockedInputWorldZ of -5 gives -6, while -8 stays -8, so z is never above
        // -6.
        return Mathf.Min(unlockedInputWorldZ, MinUnlockedInputWorldZ);
    }
    private void CacheRuntime_Func()
    {
        if (isCached)
            return;

        isCached = true;
        if (prop == null)
            prop = GetComponentInParent<Prop_Script>(true);

        if (inputController == null)
            inputController = GetComponentInChildren<InputController_Script>(true);

        propTrf = prop != null ? prop.transform : transform;
        spawnLocalPosition = propTrf.localPosition;
        spawnLocalRotation = propTrf.localRotation;
        spawnLocalScale = propTrf.localScale;
        sortingGroupArr = propTrf.GetComponentsInChildren<SortingGroup>(true);
        rendererArr = propTrf.GetComponentsInChildren<Renderer>(true);
        colliderArr = propTrf.GetComponentsInChildren<Collider2D>(true);

        // Layers are captured on first caching, before any SetLayer_Func call, so
        // RestoreLayer_Func can undo layer 12.
        var transformArr = propTrf.GetComponentsInChildren<Transform>(true);
        layerCacheArr = new TransformLayerCache[transformArr.Length];
        for (int i = 0; i < transformArr.Length; i++)
            layerCacheArr[i] = new TransformLayerCache(transformArr[i]);

        // Gravity scales are stored here. If the cache is rebuilt after SetStablePhysics_Func has
        // zeroed gravity, the stored value is 0.
        var rigidbody2DArr = propTrf.GetComponentsInChildren<Rigidbody2D>(true);
        rigidbodyCacheArr = new RigidbodyCache[rigidbody2DArr.Length];
        for (int i = 0; i < rigidbody2DArr.Length; i++)
            rigidbodyCacheArr[i] = new RigidbodyCache(rigidbody2DArr[i]);
    }

    private void SetInputable_Func(bool _isInputable)
    {
        inputController?.SetInputable_Func(_isInputable);
    }

    private void SetWorldZ_Func(float _worldZ)
    {
        if (propTrf == null)
            return;

        var position = propTrf.position;
        position.z = _worldZ;
        propTrf.position = position;
    }

    private void ResetPose_Func()
    {
        if (propTrf == null)
            return;

        propTrf.localPosition = spawnLocalPosition;
        propTrf.localRotation = spawnLocalRotation;
        propTrf.localScale = spawnLocalScale;
    }

    private void SetStablePhysics_Func()
    {
        if (rigidbodyCacheArr == null)
            return;

        foreach (var _rigidbodyCache in rigidbodyCacheArr)
        {
            var rigidbody2D = _rigidbodyCache.Rigidbody;
            if (rigidbody2D == null)
                continue;

            // A kinematic body with no gravity and zero velocity holds its place while staying
            // simulated.
            rigidbody2D.simulated = true;
            rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
            rigidbody2D.gravityScale = 0f;
            rigidbody2D.linearVelocity = Vector2.zero;
            rigidbody2D.angularVelocity = 0f;
        }
    }

    private void SetExtractedPhysics_Func()
    {
        if (rigidbodyCacheArr == null)
            return;

        foreach (var _rigidbodyCache in rigidbodyCacheArr)
        {
            var rigidbody2D = _rigidbodyCache.Rigidbody;
            if (rigidbody2D == null)
                continue;

            rigidbody2D.simulated = true;
            rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            // Gravity is at least 1. A stored scale of 0 becomes 1, while 2.5 stays 2.5.
            rigidbody2D.gravityScale = Mathf.Max(_rigidbodyCache.GravityScale, 1f);
            rigidbody2D.linearVelocity = Vector2.zero;
            rigidbody2D.angularVelocity = 0f;
            rigidbody2D.WakeUp();
        }
    }

    private void SetColliderEnabled_Func(bool _isEnabled)
    {
        if (colliderArr == null)
            return;

        foreach (var collider2D in colliderArr)
        {
            if (collider2D == null)
                continue;

            collider2D.enabled = _isEnabled;
        }
    }

    private void SetVisible_Func(bool _isVisible)
    {
        // The prop's GameObject is activated whatever _isVisible is; only the renderers follow the
        // argument.
        if (prop != null)
            prop.gameObject.SetActive(true);

        if (rendererArr == null)
            return;

        foreach (var renderer in rendererArr)
        {
            if (renderer == null)
                continue;

            renderer.enabled = _isVisible;
        }
    }

    private void SetSorting_Func(int _sortingOrder)
    {
        // Each SortingGroup and each Renderer under the prop receives the same order.
        if (sortingGroupArr != null)
        {
            foreach (var _sortingGroup in sortingGroupArr)
            {
                if (_sortingGroup == null)
                    continue;

                _sortingGroup.sortingOrder = _sortingOrder;
            }
        }

        if (rendererArr == null)
            return;

        foreach (var renderer in rendererArr)
        {
            if (renderer == null)
                continue;

            renderer.sortingOrder = _sortingOrder;
        }
    }

    private void SetLayer_Func(int _layer)
    {
        if (layerCacheArr == null)
            return;

        foreach (var _layerCache in layerCacheArr)
        {
            if (_layerCache.TargetTrf == null)
                continue;

            _layerCache.TargetTrf.gameObject.layer = _layer;
        }
    }

    private void RestoreLayer_Func()
    {
        if (layerCacheArr == null)
            return;

        foreach (var _layerCache in layerCacheArr)
        {
            if (_layerCache.TargetTrf == null)
                continue;

            _layerCache.TargetTrf.gameObject.layer = _layerCache.Layer;
        }
    }

    private readonly struct RigidbodyCache
    {
        public readonly Rigidbody2D Rigidbody;
        public readonly float GravityScale;

        public RigidbodyCache(Rigidbody2D _rigidbody)
        {
            Rigidbody = _rigidbody;
            // A null rigidbody records a gravity scale of 1.
            GravityScale = _rigidbody != null ? _rigidbody.gravityScale : 1f;
        }
    }

    private readonly struct TransformLayerCache
    {
        public readonly Transform TargetTrf;
        public readonly int Layer;

        public TransformLayerCache(Transform _targetTrf)
        {
            TargetTrf = _targetTrf;
            // The layer is read at cache time, so it is the one RestoreLayer_Func returns to; a
            // null transform records layer 0.
            Layer = _targetTrf != null ? _targetTrf.gameObject.layer : 0;
        }
    }
}
