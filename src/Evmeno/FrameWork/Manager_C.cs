/*
 * Abstract manager base; subclasses implement Init_Func, which receives an integer layer.
 */
using Sirenix.OdinInspector;

namespace Evmeno.FrameWork
{
    public abstract class Manager_C : SerializedMonoBehaviour, GameSystem_Manager.IInitializer
    {
        public abstract void Init_Func(int _layer);
    }
}
