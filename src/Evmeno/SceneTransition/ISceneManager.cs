/*
 * Scene manager contract: it reports its SceneType, activates, and takes the entered or exited
 * scene type on deactivate and activate-done.
 */
using Evmeno.SceneTransition;
using UnityEngine;

namespace Evmeno.SceneTransition
{
    public interface ISceneManager
    {
        SceneType GetSceneType { get; }

        void Activate_Func();
        void Deactivate_Func(SceneType _enterSceneType);
        void ActivateDone_Func(SceneType _exitSceneType);
    }
}
