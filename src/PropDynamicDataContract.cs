using Evmeno.DynamicData;
using UnityEngine;

/// <summary>
/// Builds the dynamic data that hosts hand to their module containers, under the keys the modules
/// compare against, and reads the trigger payload back. A trigger payload holds the sending host
/// at index 0 and its key at index 1.
/// </summary>
public static class PropDynamicDataContract
{
    public const string TriggerEnterKey = "OnTriggerEnter2D";
    public const string TriggerExitKey = "OnTriggerExit2D";
    public const string CollisionEnterKey = "OnCollisionEnter2D";
    public const string ColliderTriggerEnterKey = "OnTriggerEnter2D_Func";
    public const string AnimationDoneKey = nameof(ActionModule_AniChange_Script.CallDel_OnAnimationComplete_Func);
    public const string PropColorKey = "OnPropColor_Func";

    public static DynamicData CreateTriggerEnter_Func(IModuleHost _iModuleHost, string _key)
    {
        return CreateTriggerPayload_Func(TriggerEnterKey, _iModuleHost, _key);
    }

    public static DynamicData CreateTriggerExit_Func(IModuleHost _iModuleHost, string _key)
    {
        return CreateTriggerPayload_Func(TriggerExitKey, _iModuleHost, _key);
    }

    public static DynamicData CreateCollisionEnter_Func(Collision2D _collision2D)
    {
        DynamicData dyData = DynamicData.Get(CollisionEnterKey);
        dyData.SetValue_Func(_collision2D);
        return dyData;
    }

    public static DynamicData CreateColliderTriggerEnter_Func(Collider2D _col)
    {
        DynamicData dyData = DynamicData.Get(ColliderTriggerEnterKey);
        dyData.SetValue_Func(_col);
        return dyData;
    }

    /// <summary>
    /// The finished animation's name is at index 0.
    /// </summary>
    public static DynamicData CreateAnimationDone_Func(string _aniName)
    {
        DynamicData dyData = DynamicData.Get(AnimationDoneKey);
        dyData.SetValue_Func(_aniName);
        return dyData;
    }

    /// <summary>
    /// Colour ID at index 0, duration at index 1.
    /// </summary>
    public static DynamicData CreatePropColorForResult_Func(PropColorType _propColorType, float _duration)
    {
        DynamicData dyData = DynamicData.Get(PropColorKey);
        dyData.SetValue_Func(_propColorType.ID);
        dyData.SetValue_Func(_duration);
        return dyData;
    }

    /// <summary>
    /// Colour ID at index 0, the trigger key at index 1.
    /// </summary>
    public static DynamicData CreatePropColorForModule_Func(PropColorType _propColorType, string _triggerKey)
    {
        DynamicData dyData = DynamicData.Get(PropColorKey);
        dyData.SetValue_Func(_propColorType.ID);
        dyData.SetValue_Func(_triggerKey);
        return dyData;
    }

    /// <summary>
    /// The event key is the data key; a value, when given, is at index 0.
    /// </summary>
    public static DynamicData CreateEventKey_Func(string _key, string _value = null)
    {
        DynamicData dyData = DynamicData.Get(_key);
        if (_value != null)
        {
            dyData.SetValue_Func(_value);
        }
        return dyData;
    }

    /// <summary>
    /// Reads the host and key of a trigger payload, entering or leaving. The transform is not
    /// used.
    /// </summary>
    public static bool TryReadTriggerPayload_Func(Transform _trf, DynamicData _dyData, out IModuleHost _iModuleHost, out string _key)
    {
        _iModuleHost = null;
        _key = null;

        if (_dyData == null
            || !_dyData.TryGetValue(0, out DynamicValueInterface<IModuleHost> hostValue)
            || !_dyData.TryGetValue(1, out DynamicValueStr keyValue))
        {
            return false;
        }

        _iModuleHost = hostValue.value;
        _key = keyValue.value;
        return true;
    }

    /// <summary>
    /// Like TryReadTriggerPayload_Func, but only for a trigger that entered.
    /// </summary>
    public static bool TryReadTriggerEnter_Func(Transform _trf, DynamicData _dyData, out IModuleHost _iModuleHost, out string _key)
    {
        return TryReadTriggerPayload_Func(_trf, _dyData, out _iModuleHost, out _key)
            && _dyData.IsCompareKey_Func(TriggerEnterKey);
    }

    /// <summary>
    /// Reads the colour of either colour payload; the duration is -1 when the payload has none.
    /// </summary>
    public static bool TryReadPropColor_Func(DynamicData _dyData, out PropColorType _propColorType, out float _duration)
    {
        _propColorType = default;
        _duration = -1f;

        if (_dyData == null || !_dyData.IsCompareKey_Func(PropColorKey) || !_dyData.TryGetValue(0, out DynamicValueInt colorValue))
        {
            return false;
        }

        _propColorType = colorValue.value;
        if (_dyData.TryGetValue(1, out DynamicValueFloat durationValue))
        {
            _duration = durationValue.value;
        }
        return true;
    }

    private static DynamicData CreateTriggerPayload_Func(string _dataKey, IModuleHost _iModuleHost, string _key)
    {
        DynamicData dyData = DynamicData.Get(_dataKey);
        dyData.SetIDyValue_Func(_iModuleHost);
        dyData.SetValue_Func(_key);
        return dyData;
    }
}
