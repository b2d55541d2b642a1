/*
 * Gives each UI type T a single, lazily created instance. Init_Func must run first to store the
 * prefab and root, after which the first read of Instance instantiates T under that root.
 * Deactivating the UI outside of initialisation starts a shared coroutine that waits
 * GetDestroyDelayTime and then destroys and clears the instance. Reactivating stops that
 * coroutine, so a pending destroy is cancelled.
 */
using System.Collections;
using UnityEngine;
using Evmeno;
using Evmeno.UI;

public abstract class UI_Singleton_Manager<T> : UI_Script
    where T : UI_Singleton_Manager<T>
{
    new public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // 생성알고리즘
                Evmeno_Library.TryGetComponentWithUiInstantiate_Func<T>(BaseUiClass,
                    UiRootRtrf, out instance);
            }
            return instance;
        }
    }
    /// <summary>
    /// True only after Init_Func has stored a non-null prefab and root.
    /// </summary>
    public static bool IsInit => 
        BaseUiClass != null && UiRootRtrf != null;

    /// <summary>
    /// Static fields of a generic class are separate for each T, so each UI type has its own
    /// prefab, root, instance and coroutine.
    /// </summary>
    private static T BaseUiClass;
    private static RectTransform UiRootRtrf;
    private static T instance;
    private static CoroutineData StaticCorData;

    public override void Activate_Func()
    {
        base.Activate_Func();
        StaticCorData.StopCoroutine_Func();
    }
    public override void DeactivateDone_Func(bool _isInit = false)
    {
        if(_isInit == false)
        {
            StaticCorData.StartCoroutine_Func(Destory_Cor(), CoroutineStartType.StopAndStart);
        }
        
        base.DeactivateDone_Func(_isInit);
    }
    /// <summary>
    /// Zero or less skips the wait before destruction.
    /// </summary>
    public virtual float GetDestroyDelayTime => 0;

    // 담당자 초기화 함수
    public static void Init_Func(T _baseUiClass, RectTransform _uiRootRtrf)
    {
        BaseUiClass = _baseUiClass;
        UiRootRtrf = _uiRootRtrf;

        StaticCorData = new CoroutineData();
    }
    public static IEnumerator Destory_Cor()
    {
        float delayTime = instance.GetDestroyDelayTime;

        if(0 < delayTime)
        {
            yield return Coroutine_C.GetWaitForSeconds_Cor(delayTime);
        }

        OnDestroy_Func();
    }
    public static void OnDestroy_Func()
    {
        Destroy(instance.gameObject);
        instance = null;
    }
}
