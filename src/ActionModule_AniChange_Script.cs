/*
 * Starts the clip when the action fires, then polls each frame until the Animation no longer
 * reports that clip as playing and passes its name to propClass. The waiting coroutine is held in
 * aniDoneCor so that a replay or Deactivate_Func can stop it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a legacy animation clip and, once it has finished, reports the clip's name to the prop as
/// an animation done event.
/// </summary>
[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class ActionModule_AniChange_Script : ActionModule_Script
{
    public const string Str = "애니 변경";

    [SerializeField] private Animation anim;
    [SerializeField] private AnimationClip clip;

    private Coroutine aniDoneCor;

    public override PropComponentType GetComponentType => PropComponentType.AniChange;
    public override string GetCatchName => Str;

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        // Ending an earlier wait first keeps a replay from reporting the same clip done twice.
        StopAniDone_Func();
        anim.Play(clip.name);
        aniDoneCor = StartCoroutine(WaitAniDone_Cor());
    }

    private IEnumerator WaitAniDone_Cor()
    {
        while (anim.IsPlaying(clip.name))
        {
            yield return null;
        }
        // Cleared before the callback, so a handler that replays the action stops nothing.
        aniDoneCor = null;
        CallDel_OnAnimationComplete_Func(clip.name);
    }

    public void CallDel_OnAnimationComplete_Func(string _aniName)
    {
        propClass.OnAniDone_Func(_aniName);
    }

    public override void Deactivate_Func(bool _isInit = false)
    {
        StopAniDone_Func();
    }

    private void StopAniDone_Func()
    {
        if (aniDoneCor != null)
        {
            StopCoroutine(aniDoneCor);
            aniDoneCor = null;
        }
    }
}
