/*
 * Controls a prop that sits inside an oven until the player pulls it out. CacheRuntime_Func
 * captures the prop's pose, renderers, sorting groups, colliders, rigidbodies and layers once.
 * InitInsideOvenState_Func puts the prop back into its inside state, and OnOvenOpened_Func readies
 * it for extraction. A MouseDown or DragBegin then runs ExtractFromOven_Func, which brings the
 * prop forward and lets it fall. The extracted flag is set on every copy of this component under
 * the same prop transform, so once one copy is extracted, later oven openings leave the others
 * alone.
 */
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using Evmeno.InputSystem;
using EventDriven;
using UnityEngine;
using UnityEngine.Rendering;

[AddComponentMenu("빨간공/Stage/Hidden/H1 Oven Inside Prop")]
public class H1_OvenInsideProp_Script : MonoBehaviour, IModuleComponent, ICatch_C
{
    [SerializeField] private OvenScreenPosition ovenPosition;
    [SerializeField] private InputController_Script inputController;
    [SerializeField] private Prop_Script prop;
    /// <summary>
    /// insideSortingOrder is used while the prop is inside the oven. The two extracted values
    /// replace it once the prop is pulled out and are reapplied every LateUpdate.
    /// </summary>
    [SerializeField] private int insideSortingOrder = -30;
    [SerializeField] private int extractedSortingOrder = 350;
    [SerializeField] private float extractedInputWorldZ = -5f;

    private Transform propTrf;
    private Vector3 spawnLocalPosition;
    private Quaternion spawnLocalRotation;
    private Vector3 spawnLocalScale;
    private SortingGroup[] sortingGroupArr;
    private Renderer[] rendererArr;
    private Collider2D[] colliderArr;
    private RigidbodyCache[] rigidbodyCacheArr;
    private TransformLayerCache[] layerCacheArr;
    /// <summary>
    /// Guards the one-time capture in CacheRuntime_Func; ConfigureRuntime_Func clears it so the
    /// next call captures again.
    /// </summary>
    private bool isCached;
    private bool isExtracted;
    /// <summary>
    /// Set when input should turn on but the left mouse button may still be held; LateUpdate
    /// finishes the job once the button is up.
    /// </summary>
    private bool isInputEnablePending;

    GameObject ICatch_C.GetObj => gameObject;
    public string GetCatchName => nameof(H1_OvenInsideProp_Script);
    public PropComponentType GetComponentType => PropComponentType.StateControl;
    public OvenScreenPosition OvenPosition => ovenPosition;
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
        // Only a press or a drag start extracts, and only while the input controller accepts
        // input; other action types are ignored.
        switch (_actionType)
        {
            case ActionType.MouseDown:
            case ActionType.DragBegin:
                if (!IsInputable)
                    return;

                ExtractFromOven_Func();
                break;
        }
    }

    public void Deactivate_Func(bool _isInit = false)
    {
    }

    private void LateUpdate()
    {
        // Input is enabled only on a frame with the left button up, so a press still held when the
        // oven opened fails the IsInputable check in OnAction_Func.
        if (isInputEnablePending && !Input.GetMouseButton(0))
        {
            isInputEnablePending = false;
            SetInputable_Func(true);
        }

        if (!isExtracted)
            return;

        // Reapplied every frame while extracted, so any sorting or z change made earlier in the
        // frame is overwritten.
        SetSorting_Func(extractedSortingOrder);
        SetWorldZ_Func(extractedInputWorldZ);
    }

    public void ConfigureRuntime_Func(InputController_Script _inputController, Prop_Script _prop,
        OvenScreenPosition _ovenPosition)
    {
        inputController = _inputController;
        prop = _prop;
        ovenPosition = _ovenPosition;
        // Forces the next CacheRuntime_Func to rebuild from the new prop, so the pose at that
        // moment becomes the spawn pose that ResetPose_Func restores.
        isCached = false;
    }

    public void InitInsideOvenState_Func()
    {
        // Caching comes first so ResetPose_Func and RestoreLayer_Func have saved values. Layers go
        // back from the extraction layer, and the physics becomes kinematic with no gravity so the
        // prop stays put. Colliders and input stay off until the oven opens.
        CacheRuntime_Func();
        isExtracted = false;
        isInputEnablePending = false;
        ResetPose_Func();
        RestoreLayer_Func();
        SetSorting_Func(insideSortingOrder);
        SetStablePhysics_Func();
        SetColliderEnabled_Func(false);
        SetVisible_Func(true);
        SetInputable_Func(false);
    }

    public void OnOvenOpened_Func(bool _isExtractable)
    {
        CacheRuntime_Func();

        // Once any copy under the same prop has been extracted, opening the oven leaves its
        // extracted sorting and physics untouched.
        if (HasExtractedSibling_Func())
            return;

        // With _isExtractable false, pending stays false and colliders and input stay off, so the
        // prop cannot be taken out.
        isInputEnablePending = _isExtractable;
        SetSorting_Func(insideSortingOrder);
        SetStablePhysics_Func();
        SetColliderEnabled_Func(_isExtractable);
        SetVisible_Func(true);
        SetInputable_Func(false);

        // If the button is already up, input is enabled now instead of waiting for LateUpdate.
        if (_isExtractable && !Input.GetMouseButton(0))
        {
            isInputEnablePending = false;
            SetInputable_Func(true);
        }
    }

    private void CacheRuntime_Func()
    {
        if (isCached)
            return;

        isCached = true;
        // Missing references fall back to the nearest Prop_Script above and the first
        // InputController_Script below, including inactive objects. Without a prop, this object's
        // own transform becomes propTrf.
        if (prop == null)
            prop = GetComponentInParent<Prop_Script>(true);

        if (inputController == null)
            inputController = GetComponentInChildren<InputController_Script>(true);

        propTrf = prop != null ? prop.transform : transform;
        spawnLocalPosition = propTrf.localPosition;
        spawnLocalRotation = propTrf.localRotation;
        spawnLocalScale = propTrf.localScale;
        // Every lookup starts at propTrf and includes inactive children, so later toggles also
        // reach parts that are hidden now.
        sortingGroupArr = propTrf.GetComponentsInChildren<SortingGroup>(true);
        rendererArr = propTrf.GetComponentsInChildren<Renderer>(true);
        colliderArr = propTrf.GetComponentsInChildren<Collider2D>(true);

        var transformArr = propTrf.GetComponentsInChildren<Transform>(true);
        layerCacheArr = new TransformLayerCache[transformArr.Length];
        for (int i = 0; i < transformArr.Length; i++)
            layerCacheArr[i] = new TransformLayerCache(transformArr[i]);

        // Each body's gravity scale is stored here. If the cache is rebuilt after
        // SetStablePhysics_Func has zeroed gravity, the stored value is 0.
        var rigidbody2DArr = propTrf.GetComponentsInChildren<Rigidbody2D>(true);
        rigidbodyCacheArr = new RigidbodyCache[rigidbody2DArr.Length];
        for (int i = 0; i < rigidbody2DArr.Length; i++)
            rigidbodyCacheArr[i] = new RigidbodyCache(rigidbody2DArr[i]);
    }

    private void ExtractFromOven_Func()
    {
        CacheRuntime_Func();

        // A second press after extraction does nothing until InitInsideOvenState_Func clears the
        // flag on this instance.
        if (isExtracted)
            return;

        isInputEnablePending = false;
        isExtracted = true;
        MarkExtractedSibling_Func();
        SetVisible_Func(true);
        SetColliderEnabled_Func(true);
        // Moves the whole cached hierarchy to layer 12; RestoreLayer_Func later puts back each
        // object's cached layer.
        SetLayer_Func(12);
        SetSorting_Func(extractedSortingOrder);
        SetWorldZ_Func(extractedInputWorldZ);
        SetExtractedPhysics_Func();
        SetInputable_Func(true);
    }

    private bool HasExtractedSibling_Func()
    {
        CacheRuntime_Func();

        if (propTrf == null)
            return isExtracted;

        // Searches from the prop root, so every copy of this component in that hierarchy counts,
        // including this one when it sits under propTrf.
        var siblingArr = propTrf.GetComponentsInChildren<H1_OvenInsideProp_Script>(true);
        foreach (var sibling in siblingArr)
        {
            if (sibling != null && sibling.isExtracted)
                return true;
        }

        return false;
    }

    private void MarkExtractedSibling_Func()
    {
        if (propTrf == null)
            return;

        var siblingArr = propTrf.GetComponentsInChildren<H1_OvenInsideProp_Script>(true);
        foreach (var sibling in siblingArr)
        {
            // Sets the flag on all copies, so a later OnOvenOpened_Func on any of them returns
            // early.
            if (sibling != null)
                sibling.isExtracted = true;
        }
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
