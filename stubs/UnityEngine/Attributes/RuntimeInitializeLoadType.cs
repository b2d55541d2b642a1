// Stand-in for Unity's RuntimeInitializeLoadType (when a [RuntimeInitializeOnLoadMethod] runs; EngineLoop runs them in this order).
namespace UnityEngine
{
    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad = 0,
        BeforeSceneLoad = 1,
        AfterAssembliesLoaded = 2,
        BeforeSplashScreen = 3,
        SubsystemRegistration = 4,
    }
}
