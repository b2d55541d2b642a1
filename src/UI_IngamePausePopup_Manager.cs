/*
 * Pause popup for gameplay whose buttons continue, retry, open options or exit to the title, and
 * which also closes on the back key. While it activates, it holds a halt with BackKey_Manager.
 * Once activation is done it subscribes its close key and lifts the halt, and after deactivation
 * it drops both.
 */
using Evmeno.BackKeySystem;
using Evmeno.UI;
using Evmeno;
using VirtuosoChallenge;

public class UI_IngamePausePopup_Manager : UI_Script, BackKey_Manager.IBackKey, BackKey_Manager.IHalt
{
    /// <summary>
    /// Back-key id this popup subscribes and matches in OnBackByBackSystem_Func.
    /// </summary>
    private const string BackKey_IngamePauseClose = "IngamePause_Close";

    public static UI_IngamePausePopup_Manager Instance;

    /// <summary>
    /// Only the instance initialised on layer 0 is exposed as Instance.
    /// </summary>
    public override void Init_Func(int _layer)
    {
        if (_layer == 0)
        {
            Instance = this;
        }

        base.Init_Func(_layer);
    }

    public override void Activate_Func()
    {
        // The IsHalted check keeps the halt from being registered twice if activation starts again
        // before it finishes.
        if (BackKey_Manager.Instance.IsHalted_Func(this) == false)
        {
            BackKey_Manager.Instance.Subscribe_Halt_Func(this);
        }

        base.Activate_Func();
    }

    protected override void ActivateDone_Func()
    {
        base.ActivateDone_Func();

        if (BackKey_Manager.Instance.IsSubscribedKey_Func(BackKey_IngamePauseClose) == false)
        {
            BackKey_Manager.Instance.Subscribe_Back_Func(this, BackKey_IngamePauseClose);
        }

        if (BackKey_Manager.Instance.IsHalted_Func(this) == true)
        {
            BackKey_Manager.Instance.Unsubscribe_Halt_Func(this);
        }
    }

    public override void DeactivateDone_Func(bool _isInit = false)
    {
        // When _isInit is true nothing is unsubscribed.
        if (_isInit == false)
        {
            BackKey_Manager.Instance.Unsubscribe_Back_Func(this, BackKey_IngamePauseClose);

            if (BackKey_Manager.Instance.IsHalted_Func(this) == true)
            {
                BackKey_Manager.Instance.Unsubscribe_Halt_Func(this);
            }
        }

        base.DeactivateDone_Func(_isInit);
    }

    public void CallBtn_Continue_Func()
    {
        Deactivate_Func();
    }

    public void CallBtn_Retry_Func()
    {
        Deactivate_Func();
        UI_Ingame_Manager.Instance.OnRetry_Func();
    }

    /// <summary>
    /// Options open on top; this popup stays active underneath.
    /// </summary>
    public void CallBtn_Option_Func()
    {
        UI_Option_Manager.Instance.Activate_Func();
    }

    public void CallBtn_Exit_Func()
    {
        // Closes the popup and cancels any dialogue before starting the exit-to-title transition,
        // which gets an empty callback.
        Deactivate_Func();
        DialogueSystem_Manager.Instance.CancelDialogue_Func();
        LoadingSystem_Manager.Instance.OnLoading_Func(LoadingSystem_Manager.TransitionSituation.ExitToTitle, () => { });
    }

    void BackKey_Manager.IBackKey.ActivateByBackSystem_Func()
    {

    }

    void BackKey_Manager.IBackKey.OnBackByBackSystem_Func(string _key)
    {
        if (_key == BackKey_IngamePauseClose)
        {
            CallBtn_Continue_Func();
        }
    }

    /// <summary>
    /// Halt key is the class name, UI_IngamePausePopup_Manager.
    /// </summary>
    string BackKey_Manager.IHalt.GetKey => typeof(UI_IngamePausePopup_Manager).Name;

}
