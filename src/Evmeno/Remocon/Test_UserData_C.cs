using Evmeno.FrameWork;
using UnityEngine;

namespace Evmeno.Remocon
{
    /// <summary>
    /// Placed in a test scene, it hands UserSystem_Manager the user data to start with instead of the save.
    /// </summary>
    public abstract class Test_UserData_C : MonoBehaviour
    {
        protected abstract UserData_C GetUserOverrideData_Func();

        public UserData_C GetUserData_Func() => GetUserOverrideData_Func();
    }
}
