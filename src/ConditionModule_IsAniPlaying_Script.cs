/*
 * Reports whether an animation is playing, or with isOn false, whether it is not. For Unity's
 * Animation component it checks a named clip or any playback. For Spine it compares the
 * controller's current animation name with spineAniData. OnCondition_Func ignores events, so the
 * state is read live on each IsLogicallyTrue_Func call.
 */
using Evmeno;
using Evmeno.DynamicData;
using Evmeno.ExternalAsset.Spine_C;
using EventDriven;
using UnityEngine;

[AddComponentMenu("빨간공/조건모듈/애니 재생 중?")]
public class ConditionModule_IsAniPlaying_Script : ConditionModule_Script
{
    public enum AnimationType
    {
        Unity,
        Spine,
    }

    public const string Str = "애니 재생 중?";

    [SerializeField] private AnimationType animationType;
    [SerializeField] private Animation anim;
    [SerializeField] private AnimationClip clip;

    [SerializeField] private SpineController_Ingame spineController;
    [SerializeField] private SpineAniData spineAniData = new SpineAniData();

    [SerializeField] private bool isOn = false;

    public override string GetCatchName => Str;
    public override CompoConditionType GetConditionType => CompoConditionType.AnimationPlaying;

    public override bool IsLogicallyTrue_Func()
    {
        switch (this.animationType)
        {
            case AnimationType.Unity:
                {
                    // Without a clip, any playback on anim counts; with one, only that clip
                    // counts, matched by name.
                    if (this.clip)
                    {
                        return this.anim.IsPlaying(this.clip.name) == this.isOn;
                    }
                    else
                    {
                        return this.anim.isPlaying == isOn;
                    }
                }

            case AnimationType.Spine:
                {
                    // A missing Spine controller gives false regardless of isOn.
                    if (spineController == null)
                    {
                        return false;
                    }

                    var _aniStr = this.spineController.GetCurrentAniStr_Func();

                    return this.spineAniData.IsCompare_Func(_aniStr) == isOn;
                }
        }

        return false;
    }

    public override void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {
    }
}
