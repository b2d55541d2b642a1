/*
 * A button UI that plays an idle clip and shows extra objects once activated, and hides those
 * objects when deactivated. It forwards clicks to a UnityEvent only while fully active.
 */
using Evmeno;
using Evmeno.UI;
using UnityEngine;
using UnityEngine.Events;

public class UI_CommonBtn_Script : UI_Script
{
    [SerializeField] AnimationClip idleClip;
    [SerializeField] UnityEvent clickEvt;
    [SerializeField] GameObject[] objArr;

    protected override void ActivateDone_Func()
    {
        base.ActivateDone_Func();

        if (idleClip != null)
        {
            anim.Play_Func(idleClip);
        }

        foreach (var obj_ in objArr)
        {
            obj_.SetActive(true);
        }
    }

    public void OnAni_Func(AnimationClip _clip)
    {
        // Adds the clip under its own name when the Animation lacks it, so clips not set up on the
        // component can still be played.
        if (_clip != null && anim != null && anim.GetClip(_clip.name) == null)
        {
            anim.AddClip(_clip, _clip.name);
        }

        anim.Play_Func(_clip);
    }

    public void OnAniWithActivate_Func(AnimationClip _clip)
    {
        if (!IsActivate && !IsActivating)
        {
            Activate_Func();
        }

        OnAni_Func(_clip);
    }

    public override void DeactivateDone_Func(bool _isInit = false)
    {
        base.DeactivateDone_Func(_isInit);

        foreach (var obj_ in objArr)
        {
            obj_.SetActive(false);
        }
    }

    public void CallEvt_Click_Func()
    {
        // Clicks that arrive during activation or deactivation are dropped.
        if (IsActivating || IsDeactivating || !IsActivate)
            return;

        clickEvt.Invoke();
    }
}
