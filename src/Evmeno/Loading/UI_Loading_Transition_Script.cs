namespace Evmeno.Loading
{
    /// <summary>
    /// A loading screen that covers a transition. Presets override ActivateDone_Func, run their own
    /// steps and call the base once the transition is done, which hands on to the caller's work.
    /// </summary>
    public class UI_Loading_Transition_Script : UI_Loading_Script
    {
    }
}
