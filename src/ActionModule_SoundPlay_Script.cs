/*
 * Plays the configured sfxData each time the action fires. It stays silent when the payload key
 * matches "OnCollisionEnter2D" and the in-game system manager reports stage-prefab collision
 * sounds as muted.
 */
using UnityEngine;

using Evmeno.FrameWork;
using Evmeno.Sound;

[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class ActionModule_SoundPlay_Script : ActionModule_Script
{
    public const string Str = "효과음 재생";

    #region variable

    [SerializeField] private SfxType sfxType;
    [SerializeField] private SoundSystem_Sfx_Script.SfxData sfxData = new SoundSystem_Sfx_Script.SfxData();

    public override PropComponentType GetComponentType => PropComponentType.SoundPlay;

    public override string GetCatchName => Str;

    #endregion variable

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        // The checks short-circuit: only a collision-keyed payload with an existing manager can
        // suppress the sound. Every other call plays it.
        if (_dyData != null
            && Evmeno.Evmeno_Library.IsCompare_Func(_dyData.dataKey, "OnCollisionEnter2D") == true
            && IngameSystem_Manager.Instance != null
            && IngameSystem_Manager.Instance.IsStagePrefabCollisionSfxMuted_Func() == true)
        {
            return;
        }

        sfxData.PlaySfx_Func();
    }
}
