/*
 * Option panel that registers with the back key manager once activation finishes and unregisters
 * as deactivation begins. Back presses between those two points close it. Initializing on layer 0
 * makes it the static Instance.
 */
using Evmeno.BackKeySystem;
using static Evmeno.BackKeySystem.BackKey_Manager;

public class UI_Option_Manager : Evmeno.Option.UI_Option_Script, IBackKey
{
    public static UI_Option_Manager Instance;

    public override void Init_Func(int _layer)
    {
        base.Init_Func(_layer);

        if (_layer == 0)
            Instance = this;
    }

    protected override void ActivateDone_Func()
    {
        base.ActivateDone_Func();
        BackKey_Manager.Instance.Subscribe_Back_Func(this, typeof(UI_Option_Manager).Name);
    }
    protected override void Deactivating_Func()
    {
        base.Deactivating_Func();
        BackKey_Manager.Instance.Unsubscribe_Back_Func(this, typeof(UI_Option_Manager).Name);
    }


    /// <summary>
    /// Left empty, so activation through the back system does nothing here.
    /// </summary>
    void IBackKey.ActivateByBackSystem_Func()
    {
    }

    void IBackKey.OnBackByBackSystem_Func(string _key)
    {
        Deactivate_Func();
    }
}
