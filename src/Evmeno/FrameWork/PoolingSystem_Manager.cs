namespace Evmeno.FrameWork
{
    /// <summary>
    /// Base of the project's pooling manager; the framework part has nothing to set up.
    /// </summary>
    public abstract class PoolingSystem_Manager : Manager_C
    {
        public override void Init_Func(int _layer) { }
    }
}
