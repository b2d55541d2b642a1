/*
 * Publishes the layer-0 camera manager as static Instance before base initialization runs, then
 * activates it in Unity's Start.
 */
using Evmeno;
using UnityEngine;

public class CameraSystem_Manager : Evmeno.CameraSystem_Manager {

    // ---------------------------------------------
    public static CameraSystem_Manager Instance = null;
    // ---------------------------------------------

    public override void Init_Func (int _layer) {
        if (_layer == 0) {
            Instance = this;
        }
        base.Init_Func(_layer);
    }

    void Start() {
        Activate_Func();
    }
}
