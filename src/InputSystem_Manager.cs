/*
 * Extends the input manager so that controllers whose GameObject sits on layer 12 are dragged by
 * the manager itself. A press on such a controller begins the drag. Both Update and FixedUpdate
 * then continue it while mouse button 0 is held, and start it if no drag is active yet.
 * Closest-controller lookups and mouse events also write trace records, and every trace call
 * swallows its exceptions. `Instance` is assigned only on the layer 0 init.
 */
using Evmeno.UI;
using static Evmeno.UI.UI_MainCanvas_Manager;

public class InputSystem_Manager : Evmeno.InputSystem.InputSystem_Manager
{
    /// <summary>
    /// (Singleton) Instance
    /// </summary>
    public static new InputSystem_Manager Instance;

    /// <summary>
    /// Only controllers whose GameObject is on this layer index are dragged by the manager.
    /// </summary>
    private const int DragPropLayer = 12;

    /// <summary>
    /// Group array shared by the fallback and overlap traces.
    /// </summary>
    private static readonly string[] InputTraceGroupArr = new string[] { "입력" };

    public override bool IsDraggingControllByManager => true;

    #region Init
    public override void Init_Func(int _layer)
    {
        if (_layer == 0)
            Instance = this;

        base.Init_Func(_layer);
    }
    #endregion

    protected override bool TryGetClosestInputController_Func(UnityEngine.Vector2 _screenPos, out Evmeno.InputSystem.InputController_Script _closestController)
    {
        // The base result and out value pass through unchanged; the trace only records them.
        bool hasClosest = base.TryGetClosestInputController_Func(_screenPos, out _closestController);
        RecordStage014InputOverlapTrace_Func(_screenPos, _closestController, hasClosest);
        return hasClosest;
    }

    protected override void OnMouseUpSelf_Func()
    {
        RecordStage006DragGravityManagerInputTrace_Func("OnMouseUpSelf.Begin", currentInputControllerClass);

        // With no current controller, neither drag end nor mouse-up runs, and no End trace is
        // written.
        if (currentInputControllerClass == null) return;

        // The drag is ended before the mouse-up handler runs.
        if (IsDragging) OnDragEnd_Func();
        OnMouseUp_Func();

        RecordStage006DragGravityManagerInputTrace_Func("OnMouseUpSelf.End", currentInputControllerClass);
    }

    private void Update()
    {
        // Called from both Update and FixedUpdate, so while the button is held a drag step can run
        // on each rendered frame and on each physics step.
        TryMaintainDragPropByManager_Func();
    }

    private void FixedUpdate()
    {
        TryMaintainDragPropByManager_Func();
    }

    protected override void OnMouseDownSelf_Func()
    {
        RecordStage006DragGravityManagerInputTrace_Func("OnMouseDownSelf.Begin", currentInputControllerClass);

        // If a controller is already current, only a drag begin is tried: no lookup, no mouse-down
        // and no End trace.
        if (currentInputControllerClass != null)
        {
            TryBeginDragPropByManager_Func(currentInputControllerClass);
            return;
        }

        UnityEngine.Vector2 screenPos = GetPointerScreenPos;
        // A failed lookup or a null controller leaves the press unhandled.
        if (!TryGetClosestInputController_Func(screenPos, out Evmeno.InputSystem.InputController_Script inputController)) return;
        if (inputController == null) return;

        // Mouse-down is delivered before the drag begins, so the controller is current by then.
        OnMouseDown_Func(inputController, screenPos, false);
        TryBeginDragPropByManager_Func(inputController);
        RecordStage006DragGravityManagerInputTrace_Func("OnMouseDownSelf.End", currentInputControllerClass);
    }

    private void TryBeginDragPropByManager_Func(Evmeno.InputSystem.InputController_Script _inputController)
    {
        // Skips the begin if a drag is already running, so OnDragBegin_Func is not called twice.
        if (_inputController == null || IsDragging) return;
        if (_inputController.gameObject.layer != DragPropLayer) return;

        OnDragBegin_Func();
    }

    private void TryMaintainDragPropByManager_Func()
    {
        // Legacy input check for the left button; released means no drag step at all.
        if (!UnityEngine.Input.GetMouseButton(0)) return;

        Evmeno.InputSystem.InputController_Script inputController = GetCurrentInputControllerClass;
        if (inputController == null) return;
        if (inputController.gameObject.layer != DragPropLayer) return;

        // If no drag is active yet over a layer 12 controller, one is started here and logged as a
        // fallback.
        if (!IsDragging)
        {
            RecordManagerDragFallbackTrace_Func(inputController);
            RecordStage006DragGravityManagerInputTrace_Func("TryMaintainDragPropByManager.BeginDragFallback", inputController);
            OnDragBegin_Func();
        }

        RecordStage006DragGravityManagerInputTrace_Func("TryMaintainDragPropByManager.Dragging", inputController);
        OnDragging_Func(false);
    }

    private void RecordStage006DragGravityManagerInputTrace_Func(string _eventName, Evmeno.InputSystem.InputController_Script _inputController)
    {
        // Any exception from tracing is discarded so that input handling carries on.
        try
        {
            // Event names get a "Manager." prefix, for example "Manager.OnMouseUpSelf.Begin".
            RedBallPropPhysicsTrace.RecordStage006DragGravityInputEvent_Func(
                "Manager." + _eventName,
                this,
                _inputController,
                _inputController != null && _inputController.GetIsInputable,
                UnityEngine.Input.GetMouseButton(0),
                UnityEngine.Input.GetMouseButtonDown(0),
                UnityEngine.Input.GetMouseButtonUp(0),
                IsDragging,
                GetPointerScreenPos);
        }
        catch (System.Exception) { }
    }

    private void RecordManagerDragFallbackTrace_Func(Evmeno.InputSystem.InputController_Script _inputController)
    {
        try
        {
            // Records the controller path, the layer name and the drag flag; path and layer are
            // empty strings when the controller is null.
            Evmeno.RuntimeTraceCore.RecordWithGroups_Func(Evmeno.RuntimeTraceLogKind.State, "RedBall.Input.ManagerDragFallback",
                InputTraceGroupArr, "DragProp 매니저 드래그 유지 보정", Evmeno.RuntimeTraceSink.TraceStore,
                Evmeno.RuntimeTraceCore.Field_Func("controllerPath", _inputController != null ? Evmeno.Evmeno_Library.GetPath_Func(_inputController.transform) : string.Empty),
                Evmeno.RuntimeTraceCore.Field_Func("layer", _inputController != null ? UnityEngine.LayerMask.LayerToName(_inputController.gameObject.layer) : string.Empty),
                Evmeno.RuntimeTraceCore.Field_Func("isDragging", IsDragging));
        }
        catch (System.Exception) { }
    }

    private void RecordStage014InputOverlapTrace_Func(UnityEngine.Vector2 _screenPos, Evmeno.InputSystem.InputController_Script _closestController, bool _hasClosest)
    {
        // Traces only on the frame the button went down, so other lookups are not recorded.
        if (!UnityEngine.Input.GetMouseButtonDown(0)) return;

        try
        {
            // The screen point is turned into a world point, and OverlapPointAll lists every 2D
            // collider at that point.
            UnityEngine.Vector2 worldPos = CameraSystem_Manager.Instance.GetWorldPos_Func(_screenPos);
            UnityEngine.Collider2D[] overlapArr = UnityEngine.Physics2D.OverlapPointAll(worldPos);

            var fieldList = new System.Collections.Generic.List<Evmeno.RuntimeTraceFieldData>();
            fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func("screenX", _screenPos.x));
            fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func("screenY", _screenPos.y));
            fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func("worldX", worldPos.x));
            fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func("worldY", worldPos.y));
            fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func("candidateCount", overlapArr != null ? overlapArr.Length : 0));
            fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func("hasClosest", _hasClosest));
            fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func("closestPath", _closestController != null ? Evmeno.Evmeno_Library.GetPath_Func(_closestController.transform) : string.Empty));
            fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func("closestZ", _closestController != null ? _closestController.transform.position.z : 0f));
            fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func("currentControllerPath", currentInputControllerClass != null ? Evmeno.Evmeno_Library.GetPath_Func(currentInputControllerClass.transform) : string.Empty));

            // At most 12 candidates are detailed, each adding 8 fields. With 20 overlaps there are
            // 9 summary fields plus 96 candidate fields, and candidateCount still reads 20.
            int limit = UnityEngine.Mathf.Min(overlapArr != null ? overlapArr.Length : 0, 12);
            for (int i = 0; i < limit; i++)
            {
                UnityEngine.Collider2D col = overlapArr[i];
                Evmeno.InputSystem.InputController_Script controller = null;
                if (col != null)
                    Evmeno.Evmeno_Library.TryGetComponent_Func(col.gameObject, out controller);

                // Field names look like "candidate3.layer".
                string prefix = "candidate" + i;
                fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func(prefix + ".colliderPath", col != null ? Evmeno.Evmeno_Library.GetPath_Func(col.transform) : string.Empty));
                fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func(prefix + ".gameObjectPath", col != null ? Evmeno.Evmeno_Library.GetPath_Func(col.gameObject.transform) : string.Empty));
                fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func(prefix + ".layer", col != null ? UnityEngine.LayerMask.LayerToName(col.gameObject.layer) : string.Empty));
                fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func(prefix + ".isTrigger", col != null && col.isTrigger));
                fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func(prefix + ".z", col != null ? col.transform.position.z : 0f));
                fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func(prefix + ".hasInputController", controller != null));
                fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func(prefix + ".inputControllerPath", controller != null ? Evmeno.Evmeno_Library.GetPath_Func(controller.transform) : string.Empty));
                fieldList.Add(Evmeno.RuntimeTraceCore.Field_Func(prefix + ".inputable", controller != null && controller.GetIsInputable));
            }

            Evmeno.RuntimeTraceCore.RecordWithGroups_Func(Evmeno.RuntimeTraceLogKind.State, "RedBall.Input.Overlap",
                InputTraceGroupArr, "입력 후보 OverlapPointAll 추적", Evmeno.RuntimeTraceSink.TraceStore, fieldList.ToArray());
        }
        catch (System.Exception) { }
    }
}
