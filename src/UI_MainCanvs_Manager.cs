/*
 * Main canvas that records itself as the static Instance when initialized on layer 0 and reports a
 * 1920 by 1080 reference resolution.
 */
using UnityEngine;
using Evmeno.UI;

public class UI_MainCanvs_Manager : UI_MainCanvas_Manager
{
    public static UI_MainCanvs_Manager Instance;

    public override void Init_Func(int _layer)
    {
        base.Init_Func(_layer);

        if (_layer == 0)
            Instance = this;
    }

    public override Vector2 GetReferenceResolution_Func() => new Vector2(1920, 1080);
}
