/*
 * Declares the contracts that prop components, condition checks and module hosts implement, plus
 * small getter interfaces for renderers, bodies, colliders and transforms. Components receive
 * their Prop_Script in Init_Func and are driven by OnAction_Func or OnCondition_Func. Each of
 * those takes an ActionType and an optional DynamicData bag for extra arguments.
 */
using UnityEngine;

/// <summary>
/// 붉은공 컴포넌트 공통 파일
/// </summary>
public interface IConditionComponent : Evmeno.ILogic_C, Evmeno.CatchInterface.ICatch_C {
    CompoConditionType GetConditionType { get; }
    void Init_Func( Prop_Script _propClass ); // bind
    void Activate_Func();
    /// <summary>
    /// _dyData defaults to null, so implementations must handle calls that pass no bag.
    /// </summary>
    void OnCondition_Func( EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null );
}

public interface ICheckKey {
    string GetCheckKey { get; }
}

/////=============================/////
///// starter : 로직 인터페이스들 /////
/////=============================/////
public interface ICountProvider : Evmeno.CatchInterface.ICatch_C {
    int GetCurrentCount_Func();
}

public interface IGetSrdr {
    /// <summary>
    /// _isOptional defaults to false; how a missing renderer is handled is left to implementers.
    /// </summary>
    SpriteRenderer GetSrdr_Func( bool _isOptional = false );
}

public interface IGetRigid {
    Rigidbody2D GetRigid { get; }
}

public interface IGetCollider2D {
    Collider2D GetCollider2D { get; }
}

public interface IGetBool : Evmeno.CatchInterface.ICatch_C {
    bool GetBool_Func( string _key = null );
}

public interface IGetTrf {
    Transform TargetTrf { get; }
}

/////=============================/////
///// end : 로직 인터페이스들      /////
/////=============================/////

public interface ICharPlayAni : Evmeno.CatchInterface.ICatch_C {
    void OnPlayAni_Func( string _aniNameStr, bool _isLoop = false, System.Action<string> _onCompleteAction = null );
    void Unsubscribe_PlayAni_Func( System.Action<string> _del );
    void OnAction_Func( EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null );
}

public interface IPropList {
    System.Collections.Generic.List<Prop_Script> GetPropList_Func();
}

/// <summary>
/// Combines IModuleComponent with a boolean result, so a state module can be driven by actions and
/// also queried.
/// </summary>
public interface IModuleStateResult : IModuleComponent, Evmeno.CatchInterface.ICatch_C {
    bool IsStateResult { get; }
}

public interface IPropColorProvider : Evmeno.CatchInterface.ICatch_C {
    PropColorType GetPropColor_Func();
}

/// <summary>
/// Extends IDynamicValue, so a host satisfies the constraint of SetIDyValue_Func and can travel
/// inside a DynamicData bag.
/// </summary>
public interface IModuleHost : Evmeno.DynamicData.IDynamicValue, Evmeno.CatchInterface.ICatch_C {
    string GetKey { get; }
    Transform GetTrf { get; }

    void OnTriggerEnter_Func( IModuleHost _iModuleHost, string _key = null );
    void OnTriggerExit_Func( IModuleHost _iModuleHost, string _key = null );

    void OnCollisionEnter2D_Func( Collision2D _col );
    void OnCollisionExit2D_Func( Collision2D _col );

    void OnTriggerEnter2D_Func( Collider2D _col );

    void OnAniDone_Func( string _key );

    /// <summary>
    /// _duration defaults to -1f and _triggerKey to null; implementations decide what those
    /// defaults mean.
    /// </summary>
    void OnPropColor_Func( PropColorType _propColorType, string _triggerKey = null, float _duration = -1f );

    void OnSendDyData_Func( Evmeno.DynamicData.DynamicData _dydata );
}

public interface IModuleComponent : Evmeno.CatchInterface.ICatch_C {
    PropComponentType GetComponentType { get; }
    void Init_Func( Prop_Script _propClass ); // bind
    void Activate_Func();
    void OnAction_Func( EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null );
    void Deactivate_Func( bool _isInit = false );
}
