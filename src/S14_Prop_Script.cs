/*
 * Init_Func routes initialization through Deactivate_Func, passing true as its init flag.
 */
using UnityEngine;

public class S14_Prop_Script : MonoBehaviour
{
    #region Func
    public void Init_Func()
    {
        Deactivate_Func(true);
    }

    public void Activate_Func()
    {

    }

    public void Deactivate_Func(bool _isInit = false)
    {

    }
    #endregion
}
