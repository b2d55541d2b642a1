/*
 * Holds project-wide tuning data: shadow settings, per-color prop tints, transition timings with
 * DOTween eases, and a web page address string. Project initialization runs the base setup first,
 * then sets up layer masks, fixes the shadow layer and initializes the prop definition group. That
 * group comes from Resources on first access and is cached in a serialized field. Nested
 * serializable classes give each transition its own ease, offset and duration fields with
 * inspector-editable defaults.
 */
using System;
using System.Collections.Generic;
using Evmeno;
using Evmeno.DB.TableImporter;
using DG.Tweening;
using UnityEngine;
using VirtuosoChallenge;

[Serializable]
public class DB_DefineDataGroup : Evmeno.DB.TableImporter.DataGroup_C<DefineData> {
    // ---------------------------------
    [SerializeField]     PropDefineDataGroup propData;
    public ShadowData shadowData;
    [SerializeField]     Dictionary<PropColorType, PropColorData> propColorDataDic;

    [Header("Transition Define")]
    public TransitionData transitionData;
    public string steamPageUrlStr = "https://store.steampowered.com/app/YOUR_STEAM_APP_ID/?utm_source=demo_app_YOUR_STEAM_DEMO_APP_ID&utm_medium=in_game&utm_campaign=demo_to_wishlist&utm_content=wishlist_button";
    // ---------------------------------
    protected override void Init_Project_Func() {
        base.Init_Project_Func();

        LayerMask_C.Init_Func();

        // Assigns a bitmask with only layer index 11 set (value 2048), overwriting any inspector
        // value on every project init.
        shadowData.shadowLayer = 1 << 11;
        
        // Reading GetPropData triggers the lazy load; if that load returns null, prop
        // initialization is skipped without error.
        GetPropData?.Init_Project_Func();
    }

    public PropDefineDataGroup GetPropData {
        get {
            // Loaded from Resources on first access and cached; a null result is retried on the
            // next access.
            if (propData == null) {
                propData = AssetLoad_C.Load_Func<PropDefineDataGroup>("PropDefineDataGroup", AssetLoad_C.LoadType.Resources);
            }
            return propData;
        }
    }

    public PropColorData GetPropColorData_Func (PropColorType _propColorType) {
        return Evmeno_Library.GetValue_Func(propColorDataDic, _propColorType);
    }

    [Serializable]
    public class TransitionData {
        public TitleStartTransition titleStart = new TitleStartTransition();
        public RetryTransition retry = new RetryTransition();
        public NextStageTransition nextStage = new NextStageTransition();
        public StageJumpTransition stageJump = new StageJumpTransition();
        public EndingTransition endingTransition = new EndingTransition();
        public ExitStageTransition exitStageTransition = new ExitStageTransition();
    }

    [Serializable]
    public class TitleStartTransition {
        public Ease moveEase1;
        public Ease moveEase2;
        public float y1 = 3f;
        public float moveDuration1 = .6f;
        public float stageEnteringWaitSec = 1f;
        public float y2 = -3f;
        public float moveDuration2 = .6f;
    }

    [Serializable]
    public class RetryTransition {
        public Ease moveEase;
        public float yOffset = 6f;
        public float cameraMoveDuration = .6f;
    }

    [Serializable]
    public class NextStageTransition {
        public Ease moveEase1;
        public Ease moveEase2;
        public float xRight = 3f;
        public float moveDuration1 = .6f;
        public float stageEnteringWaitSec = 1f;
        public float yDown = -3f;
        public float moveDuration2 = .6f;
    }

    [Serializable]
    public class StageJumpTransition {
        public Ease moveEase;
        public float stageEnteringWaitSec = 1f;
        public float yDown = -6f;
        public float cameraMoveDuration = .6f;
    }

    [Serializable]
    public class EndingTransition {
        public Ease moveEase1;
        public Ease moveEase2;
        public float y1 = 3f;
        public float moveDuration1 = .6f;
        public float stageEnteringWaitSec = 1f;
        public float y2 = -3f;
        public float moveDuration2 = .6f;
    }

    [Serializable]
    public class ExitStageTransition {
        public float yPos = 3f;
        public float moveDuration = .6f;
        /// <summary>
        /// Only this ease has an explicit default; the other Ease fields start at the enum's
        /// default value unless set in the inspector.
        /// </summary>
        public Ease moveEase = Ease.Linear;
    }

    [Serializable]
    public class ShadowData {
        public float shadowOffset;
        public LayerMask shadowLayer;
        public Sprite shadowSprite;
        public float maxShadowDistance = 2f;
        public float minShadowScale = 0.3f;
        public float ySizeRate = 1f;
    }

    [Serializable]
    public class PropColorData {
        public Color color;
    }
    // ---------------------------------
}
