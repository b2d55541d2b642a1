/*
 * Runs one stage's lifetime. Init_Func copies the inspector lists into de-duplicated runtime
 * lists. Activate_Func initializes and activates every stored prop, character, shadow, shadow
 * ground and background layer, then starts stage music and the ground. Deactivate_Func tears them
 * down and destroys the stage object. Props spawned or removed during play go through
 * OnCreateProp_Func, OnAddProp_Func and OnDestroyProp_Func, which keep the runtime lists and a
 * key-to-props dictionary in step so TryGetPropNum_Func can count props by key. Virtual hooks let
 * subclasses shape spawning, clear handling and input blocking, and the hidden-stage clear
 * animation ends by showing the clear UI.
 */
using System;
using System.Collections.Generic;
using Evmeno;
using Evmeno.InputSystem;
using UnityEngine;

public class StageSystem_Script : MonoBehaviour
{
    [SerializeField] List<Prop_Script>      stagePropList;
    [SerializeField] protected List<Character_Script> stageCharacterList;
    [SerializeField] List<ShadowCaster2D_Script> stageShadowList;
    [SerializeField] List<ShadowGround2D_Script> stageShadowGroundList;
    [SerializeField] List<StageObjectLayerOrder_Script> stageBackgroundLayerOrderList = new List<StageObjectLayerOrder_Script>();
    [SerializeField] bool isHiddenStage;
    [SerializeField] Animation stageAnim;
    [SerializeField] AnimationClip stageClip;
    [SerializeField] AnimationClip loopClip;
    [SerializeField] Ground_Script groundClass;
    /// <summary>
    /// memoryGem is appended to the runtime prop list, so it is activated, deactivated and counted
    /// by key like the listed props.
    /// </summary>
    [SerializeField] protected Prop_Script memoryGem;

    /// <summary>
    /// The runtime lists are what the stage actually drives. They start as copies of the inspector
    /// lists and then grow or shrink as props are spawned or destroyed, leaving the serialized
    /// lists untouched.
    /// </summary>
    readonly List<Prop_Script> runtimeStagePropList = new List<Prop_Script>();
    readonly List<Character_Script> runtimeStageCharacterList = new List<Character_Script>();
    readonly List<ShadowCaster2D_Script> runtimeStageShadowList = new List<ShadowCaster2D_Script>();
    readonly List<ShadowGround2D_Script> runtimeStageShadowGroundList = new List<ShadowGround2D_Script>();
    readonly List<StageObjectLayerOrder_Script> runtimeStageBackgroundLayerOrderList = new List<StageObjectLayerOrder_Script>();
    /// <summary>
    /// Groups runtime props by GetPropKey. It is replaced wholesale on each rebuild, so only keys
    /// of props present at that moment survive.
    /// </summary>
    Dictionary<string, List<Prop_Script>> stagePropDic = new Dictionary<string, List<Prop_Script>>();
    /// <summary>
    /// Records whether this stage is registered with the input system, so repeated subscribe or
    /// unsubscribe calls do nothing.
    /// </summary>
    bool isStageInputBlockSubscribed;

    /// <summary>
    /// A stage counts as hidden when it is flagged or when it has a stage Animation assigned. This
    /// choice selects Ingame_2 music in Activate_Func.
    /// </summary>
    public bool IsHidden   => isHiddenStage || stageAnim != null;
    public bool IsMemoryGem => memoryGem != null;


    /// <summary>
    /// Deactivate_Func(true) skips all teardown, so initialization leaves every object as it is and
    /// does not destroy the stage.
    /// </summary>
    public virtual void Init_Func()
    {
        BuildRuntimeStageList_Func();
        RebuildRuntimeStagePropDic_Func();
        Deactivate_Func(true);
    }

    /// <summary>
    /// Clearing first makes a repeated call rebuild the lists rather than append to them. The
    /// inspector lists are only read.
    /// </summary>
    void BuildRuntimeStageList_Func()
    {
        runtimeStagePropList.Clear();
        runtimeStageCharacterList.Clear();
        runtimeStageShadowList.Clear();
        runtimeStageShadowGroundList.Clear();
        runtimeStageBackgroundLayerOrderList.Clear();

        AddRangeRuntimeOnly_Func(runtimeStagePropList, stagePropList);
        AddRuntimeOnly_Func(runtimeStagePropList, memoryGem);
        AddRangeRuntimeOnly_Func(runtimeStageCharacterList, stageCharacterList);
        AddRangeRuntimeOnly_Func(runtimeStageShadowList, stageShadowList);
        AddRangeRuntimeOnly_Func(runtimeStageShadowGroundList, stageShadowGroundList);
        AddRangeRuntimeOnly_Func(runtimeStageBackgroundLayerOrderList, stageBackgroundLayerOrderList);
    }

    /// <summary>
    /// Because T is constrained to UnityEngine.Object, the null test uses Unity's equality, so
    /// destroyed objects are skipped as well. The Contains check keeps each object in the list at
    /// most once.
    /// </summary>
    void AddRuntimeOnly_Func<T>(List<T> _runtimeList, T _item) where T : UnityEngine.Object
    {
        if (_item != null && !_runtimeList.Contains(_item))
            _runtimeList.Add(_item);
    }

    /// <summary>
    /// A missing inspector list is treated as empty.
    /// </summary>
    void AddRangeRuntimeOnly_Func<T>(List<T> _runtimeList, List<T> _authoringList) where T : UnityEngine.Object
    {
        if (_authoringList == null)
            return;

        foreach (var item in _authoringList)
        {
            if (item != null && !_runtimeList.Contains(item))
                _runtimeList.Add(item);
        }
    }

    void RebuildRuntimeStagePropDic_Func()
    {
        stagePropDic = new Dictionary<string, List<Prop_Script>>();

        foreach (var prop in runtimeStagePropList)
        {
            RegisterRuntimeStagePropKey_Func(prop);
        }
    }

    /// <summary>
    /// A prop with a null, empty or whitespace key stays in the runtime list but never reaches the
    /// dictionary, so TryGetPropNum_Func cannot count it.
    /// </summary>
    void RegisterRuntimeStagePropKey_Func(Prop_Script _propClass)
    {
        if (_propClass == null)
            return;

        var _tmpKey = _propClass.GetPropKey;
        if (Evmeno_Library.IsNullOrWhiteSpace_Func(_tmpKey))
            return;

        // Fetches the key's list, with the factory supplying a new empty list for a key not seen
        // yet, and adds the prop to it.
        Evmeno_Library.AddNewItem_Func(
            Evmeno_Library.GetValue_Func(stagePropDic, _tmpKey, () => new List<Prop_Script>())
            , _propClass
        );
    }


    /// <summary>
    /// Rebuilds the key dictionary first so counts match the current runtime list. It then
    /// initializes and activates each group in a fixed order: props, characters, shadow casters,
    /// shadow grounds and background layers, skipping null or destroyed entries.
    /// </summary>
    public virtual void Activate_Func()
    {
        RebuildRuntimeStagePropDic_Func();

        if (runtimeStagePropList != null)
        {
            foreach (var prop in runtimeStagePropList)
            {
                if (prop == null)
                    continue;

                prop.Init_Func();
                prop.Activate_Func();
            }
        }

        if (runtimeStageCharacterList != null)
        {
            for (int i = 0; i < runtimeStageCharacterList.Count; i++)
            {
                if (runtimeStageCharacterList[i] == null)
                    continue;

                runtimeStageCharacterList[i].Init_Func();
                runtimeStageCharacterList[i].Activate_Func(true);
            }
        }

        foreach (var shadowCaster in runtimeStageShadowList)
        {
            if (shadowCaster == null)
                continue;

            shadowCaster.Init_Func();
            shadowCaster.Activate_Func();
        }

        foreach (var shadowGround2D in runtimeStageShadowGroundList)
        {
            if (shadowGround2D == null)
                continue;

            shadowGround2D.Init_Func();
            shadowGround2D.Activate_Func();
        }

        foreach (var backgroundLayerOrder in runtimeStageBackgroundLayerOrderList)
        {
            if (backgroundLayerOrder == null)
                continue;

            backgroundLayerOrder.Init_Func();
            backgroundLayerOrder.Activate_Func();
        }

        // Example: a stage with isHiddenStage false but stageAnim set still reports IsHidden and
        // plays Ingame_2.
        var _bgmType = IsHidden ? BgmType.Ingame_2 : BgmType.Ingame_1;
        SoundSystem_Manager.Instance.PlayBgm_Func(_bgmType, true);
        
        groundClass.Activate_Func();
    }

    public virtual void OnBegin_Func()
    {
    }

    /// <summary>
    /// By default no offset is reported: the method returns false with a zero vector, and
    /// subclasses override it to shift the entry spawn.
    /// </summary>
    public virtual bool TryGetStageEnterSpawnOffset_Func(Vector2 _baseSpawnPos, out Vector2 _spawnOffset)
    {
        _spawnOffset = Vector2.zero;
        return false;
    }

    public virtual void OnClear_Func()
    {
    }

    // 클리어 연출 완료 후 UI 정책 결정 (기본: Clear UI 표시)
    public virtual void OnStageClearDone_Func(out bool _isShowClearUI)
    {
        _isShowClearUI = true;
    }

    /// <summary>
    /// Spawns a copy of the prefab as a child of this stage at the given world position and
    /// initializes and activates its Prop_Script with the given color. It then registers the prop,
    /// plus any ShadowCaster2D_Script on it, and returns the prop.
    /// </summary>
    public Prop_Script OnCreateProp_Func(GameObject _basePropObj, Vector3 _spawnPos, PropColorType _colorType = default)
    {
        var _propObj = Instantiate(_basePropObj.gameObject, transform);
        _propObj.transform.position = _spawnPos;

        if (Evmeno_Library.TryGetComponent_Func(_propObj, out Prop_Script _propClass, false, true))
        {
            _propClass.Init_Func();
            _propClass.Activate_Func(null, _colorType);
        }

        Evmeno_Library.TryGetComponent_Func(_propObj, out ShadowCaster2D_Script _shadowCaster, false, true);

        OnAddProp_Func(_propClass, _shadowCaster);

        return _propClass;
    }

    /// <summary>
    /// Adds a prop created elsewhere to the runtime list and its key's bucket, and adds its shadow
    /// caster to the shadow list when one is given.
    /// </summary>
    public void OnAddProp_Func(Prop_Script _propClass, ShadowCaster2D_Script _shadowCaster = null)
    {
        runtimeStagePropList.AddNewItem_Func(_propClass);
        if (_shadowCaster != null)
        {
            runtimeStageShadowList.AddNewItem_Func(_shadowCaster);
        }

        RegisterRuntimeStagePropKey_Func(_propClass);
    }

    /// <summary>
    /// Undoes OnAddProp_Func by dropping the prop, its shadow caster and its key bucket entry. The
    /// bucket itself stays, so after the last prop with key "A" is removed, TryGetPropNum_Func("A")
    /// returns true with 0, while a key never registered returns false.
    /// </summary>
    public void OnDestroyProp_Func(Prop_Script _propClass)
    {
        runtimeStagePropList.TryRemove_Func(_propClass);

        if (Evmeno_Library.TryGetComponent_Func(_propClass.gameObject, out ShadowCaster2D_Script _shadowCaster, false, true))
        {
            runtimeStageShadowList.TryRemove_Func(_shadowCaster);
        }

        string _tmpKey = _propClass.GetPropKey;

        if (Evmeno_Library.IsNullOrWhiteSpace_Func(_tmpKey))
            return;

        if (!stagePropDic.TryGetValue(_tmpKey, out List<Prop_Script> _tmpPropList))
            return;

        _tmpPropList.TryRemove_Func(_propClass);
    }

    public bool TryGetPropNum_Func(string _propKey, out int _num)
    {
        if (!stagePropDic.TryGetValue(_propKey, out var _propList))
        {
            _num = 0;
            return false;
        }

        _num = _propList.Count;

        return true;
    }

    /// <summary>
    /// Only props in the runtime list count, which includes spawned props and memoryGem.
    /// </summary>
    public bool IsRuntimeStageProp_Func(Prop_Script _propClass)
    {
        return _propClass != null
            && runtimeStagePropList != null
            && runtimeStagePropList.Contains(_propClass);
    }

    public void SetGround_Func(bool _isOn)
    {
        if (_isOn)
            groundClass.Activate_Func();
        else
            groundClass.Deactivate_Func();
    }

    /// <summary>
    /// With _isInit false, it first leaves the input block, then deactivates the remaining props
    /// and characters, then destroys the stage GameObject. Shadows, shadow grounds and background
    /// layers are not deactivated individually here.
    /// </summary>
    public virtual void Deactivate_Func(bool _isInit = false)
    {
        if (!_isInit)
        {
            UnsubscribeStageInputBlock_Func();

            if (runtimeStagePropList != null)
            {
                for (int i = 0; i < runtimeStagePropList.Count; i++)
                {
                    if (runtimeStagePropList[i] != null)
                        runtimeStagePropList[i].Deactivate_Func();
                }
            }

            if (runtimeStageCharacterList != null)
            {
                for (int i = 0; i < runtimeStageCharacterList.Count; i++)
                {
                    if (runtimeStageCharacterList[i] != null)
                        runtimeStageCharacterList[i].Deactivate_Func();
                }
            }

            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Registers only when a subclass implements InputSystem_Manager.IInputBlock. The flag is set
    /// only after a registration, so a second call does nothing.
    /// </summary>
    protected void SubscribeStageInputBlock_Func()
    {
        if (isStageInputBlockSubscribed)
            return;

        if (this is InputSystem_Manager.IInputBlock _tmpBlock)
        {
            InputSystem_Manager.Instance.Subscribe_Block_Func(_tmpBlock);
            isStageInputBlockSubscribed = true;
        }
    }

    /// <summary>
    /// Clears the flag even when no unsubscribe call is made, so a later subscribe can register
    /// again.
    /// </summary>
    protected void UnsubscribeStageInputBlock_Func()
    {
        if (!isStageInputBlockSubscribed)
            return;

        if (this is InputSystem_Manager.IInputBlock _tmpBlock)
        {
            InputSystem_Manager.Instance.Unsubscribe_Block_Func(_tmpBlock);
        }

        isStageInputBlockSubscribed = false;
    }


    #region Ani
        /// <summary>
        /// Without a stage Animation or stage clip, the clear UI shows at once. Otherwise the stage
        /// clip plays with OnAniLoop_Func passed as its callback.
        /// </summary>
        public void OnAni_Func()
        {
            if (stageAnim == null || stageClip == null)
            {
                IngameSystem_Manager.Instance.OnShowClearUI_Func(StageType.Hidden);
                return;
            }

            stageAnim.Play_Func(stageClip, OnAniLoop_Func);
        }

        /// <summary>
        /// Starts the loop clip and shows the hidden-stage clear UI right away, so the UI appears
        /// over the looping animation. A missing loop clip still shows the UI.
        /// </summary>
        public void OnAniLoop_Func()
        {
            if (stageAnim == null || loopClip == null)
            {
                IngameSystem_Manager.Instance.OnShowClearUI_Func(StageType.Hidden);
                return;
            }

            stageAnim.Play_Func(loopClip);
            IngameSystem_Manager.Instance.OnShowClearUI_Func(StageType.Hidden);
        }
    #endregion
}
